public class NpcAction
{
}
