public class MyCharacterController
{
}
