public class EffectSkillManager
{
}
