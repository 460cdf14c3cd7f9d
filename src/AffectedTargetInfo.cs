public class AffectedTargetInfo
{
}
