namespace GameUtils { }
