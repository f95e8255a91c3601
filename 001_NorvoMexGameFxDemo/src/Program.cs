/*
 * Entry point that runs the demo game and disposes it once Run returns.
 */
namespace NorvoMex.GameFx_Demo
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            using (var game = new DemoGame())
            {
                game.Run();
            }
        }
    }
}
