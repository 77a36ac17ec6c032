// The studio's shared library namespace. GameParejasController imports it but uses nothing from
// it, so it only needs to exist.
namespace CoreLibrary {
}
