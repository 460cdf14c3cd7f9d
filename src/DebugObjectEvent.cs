public class DebugObjectEvent
{
}
