public class BuffData_Calculation
{
}
