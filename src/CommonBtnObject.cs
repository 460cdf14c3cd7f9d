public class CommonBtnObject
{
}
