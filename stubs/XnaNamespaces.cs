// Stand-in for XNA's Microsoft.Xna.Framework.Storage and .Net, which MonoGame does not have. The
// game names them only in using lines, so they are declared empty.
namespace Microsoft.Xna.Framework.Storage
{
}

namespace Microsoft.Xna.Framework.Net
{
}
