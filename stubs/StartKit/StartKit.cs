// Stand-in for the StartKit library: some files import the namespace and use nothing from it.
namespace StartKit {
}
