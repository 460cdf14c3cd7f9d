public class BuffData_ReAction
{
}
