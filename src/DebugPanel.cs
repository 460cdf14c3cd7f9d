public class DebugPanel
{
}
