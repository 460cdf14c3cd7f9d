public class UI_DPad
{
}
