public class DamageCalculationData
{
}
