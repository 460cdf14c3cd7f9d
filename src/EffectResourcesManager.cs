public class EffectResourcesManager
{
}
