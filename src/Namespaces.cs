
// Namespaces that files import and that hold none of the game's types.
namespace Core
{
}

namespace Gameplay
{
}

namespace DailyTask
{
}

namespace twh3_hyper
{
}

namespace Safe
{
}
