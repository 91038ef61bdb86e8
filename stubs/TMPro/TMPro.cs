// Stand-in for TextMesh Pro (TMPro): the scripts import it but use no type of it.
namespace TMPro { }
