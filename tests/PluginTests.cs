using System.Linq;
using Xunit;

namespace PelnoVik.Tests;

public sealed class PluginTests : TestWorld
{
    [Fact]
    public void LoadsWithNoErrorAndItsPrefabsAreInTheWorld()
    {
        Assert.Empty(Errors);
        string[] names = { "RWc_Deer", "RWc_Bear", "RWc_Snake", "RWc_Wolf", "RWc_Lion", "RWc_Raven", "RWc_Table", "RWc_Chest",
            "RWc_Statue1", "RWc_Statue2", "RWc_Statue3", "RWc_Statue4", "RWc_Statue5", "RWc_Statue6", "RWc_Statue7" };
        Assert.All(names, name => Assert.NotNull(Host.Scene.GetPrefab(name)));
    }
}
