public class AutoAI
{
}
