public class HeroNpcAI
{
}
