public class CinemaSceneEvent
{
}
