// Stand-in for Best HTTP (BestHTTP): syraVex/DsLocalMachine.PutInAndRebirth.cs imports the namespace and sends no request through it.
namespace BestHTTP
{
    public class HTTPRequest { }
}
