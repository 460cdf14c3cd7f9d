public class CAttackInfo
{
}
