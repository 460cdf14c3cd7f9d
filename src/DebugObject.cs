public class DebugObject
{
}
