public class CharacterBase
{
}
