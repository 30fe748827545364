// Stand-in for the Pathfinding library: an empty namespace that PlayersPanel names in a using.
namespace Pathfinding
{
}
