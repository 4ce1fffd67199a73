// LevelDataManager imports this namespace; no member of it is used.
namespace NorvaDex.Attributes
{
}
