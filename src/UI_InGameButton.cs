public class UI_InGameButton
{
}
