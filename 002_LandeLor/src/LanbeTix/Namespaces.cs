// Namespaces that scripts import while the types they use live elsewhere.
namespace LanbeTix.Math
{
}

namespace LanbeTix.Logic
{
}
