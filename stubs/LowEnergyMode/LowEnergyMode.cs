// Stand-in for the low energy mode plugin (com.sleepingpanda.lowenergymode): MainManager.cs imports the namespace and calls nothing from it; the game's own LowEnergyMode class does the work.
namespace com.sleepingpanda.lowenergymode
{
    public static class LowEnergyModePlugin { }
}
