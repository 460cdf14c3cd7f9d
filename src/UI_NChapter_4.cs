/// <summary>
/// Adds nothing to UI_NChapter, so it behaves exactly as the base chapter map.
/// </summary>
public class UI_NChapter_4 : UI_NChapter
{
}
