public class LoadingManager
{
}
