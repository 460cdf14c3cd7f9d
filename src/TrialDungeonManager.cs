public class TrialDungeonManager
{
}
