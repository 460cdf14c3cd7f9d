public class InGameManager
{
}
