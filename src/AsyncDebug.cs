public class AsyncDebug
{
}
