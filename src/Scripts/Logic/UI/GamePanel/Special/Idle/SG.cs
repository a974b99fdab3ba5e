namespace SG { }
