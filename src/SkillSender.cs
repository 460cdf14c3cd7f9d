public class SkillSender
{
}
