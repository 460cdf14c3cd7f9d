public class NpcManager
{
}
