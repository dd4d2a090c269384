// Stand-in for vendor namespaces that the scripts name only in `using` lines: empty, each made to exist by a placeholder.
namespace CalneNor.Harbor.Core
{
    internal class Placeholder
    {
    }
}

namespace LBLibrary
{
    internal class Placeholder
    {
    }
}

namespace LB.UI
{
    internal class Placeholder
    {
    }
}

namespace LB.UI.Addons
{
    internal class Placeholder
    {
    }
}

namespace LB.Basic
{
    internal class Placeholder
    {
    }
}

namespace LBPE_UI
{
    internal class Placeholder
    {
    }
}

namespace Hc.LevelEditor
{
    internal class Placeholder
    {
    }
}
