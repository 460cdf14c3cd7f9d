public class SceneManager
{
}
