// Stand-in for JsonFx (not served by the package registry): the game imports JsonFx.Json but calls nothing in it.
namespace JsonFx.Json { }
