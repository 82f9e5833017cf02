// Stand-in for the SgLib library: the scripts import its namespace and use nothing of it.
namespace SgLib
{
}
