public class ItemEnchantTutorial
{
}
