// The maker's analytics namespace: screens import it but use no type of it.
namespace Zadzen.Analytics { }
