/*
 * Entry point that passes the GameManager type to Player.Run.
 */
using UnityEngine;

public class Program
{
    public static void Main(string[] args)
    {
        Player.Run(typeof(GameManager));
    }
}
