public class NpcActionController
{
}
