public class RaidManager
{
}
