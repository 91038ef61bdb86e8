// Stand-in for JsonFx (JsonFx.Json): the scripts import it but use no type of it.
namespace JsonFx.Json { }
