// Stand-in for TextMesh Pro (TMPro): some files import the namespace and use nothing from it.
namespace TMPro {
}
