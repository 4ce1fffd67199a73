// Stand-in for the LitJsonX JSON library: a thin forward to the LitJson NuGet package, which does
// the work. JsonData is reached through the alias in Game.csproj.
namespace LitJsonX
{
    public class JsonMapper : LitJson.JsonMapper
    {
    }
}
