// Stand-in for UniLinq (a LINQ for Unity's AOT builds): the game imports the namespace; LINQ itself is System.Linq.
namespace UniLinq
{
    public static class Enumerable { }
}
