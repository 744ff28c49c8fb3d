/*
 * Creates the game, runs its loop and disposes it afterwards.
 */
namespace DorteNo
{
    static class Program
    {
        static void Main()
        {
            using (DorteNoGame game = new DorteNoGame())
                game.Run();
        }
    }
}
