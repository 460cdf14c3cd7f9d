public class UI_InGameButtons
{
}
