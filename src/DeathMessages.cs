/*
 * Supplies a random flavour line for the death screen, with one static method per cause of death.
 * Every method builds a fresh list of fixed strings on each call and returns one entry picked with
 * Random.Range(0, Count). The integer overload excludes its upper bound, so with four entries the
 * index is 0 to 3 and every line is equally likely. Some lines, such as "Remember your warrior
 * training!", appear in more than one pool, so they can show for different causes.
 */
using UnityEngine;
using System.Collections.Generic;


public class DeathMessages : MonoBehaviour {

    /// <summary>
    /// Four lines, so each has a one-in-four chance of being returned.
    /// </summary>
    public static string ReturnWall() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("Walls are quite fond of not being run into :)");
        deathMessages.Add("You're going to need to be quicker if you want to reach Valhalla.");
		deathMessages.Add("Oh well... maybe next time.");
        deathMessages.Add("Remember your warrior training!");

        // Random.Range with int arguments never returns Count, so the index stays in range while
        // the list is non-empty; an empty list would make this indexer throw.
        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    /// <summary>
    /// Three lines, so each has a one-in-three chance of being returned.
    /// </summary>
    public static string ReturnRock() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("This is what happens when you get stoned");
        deathMessages.Add("That's what happens when an imovable object meets a viking.");
        deathMessages.Add("Oh well... maybe next time.");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    /// <summary>
    /// Four lines; the list is allocated again on every call rather than cached.
    /// </summary>
    public static string ReturnTree() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("Trees can be dangerous if you run into them.");
        deathMessages.Add("Trees have feelings too you know...");
        deathMessages.Add("Tier 1 Acheivment Unlocked: Tree hugger!");
        deathMessages.Add("Using a saw to cut a tree down is more efficient than running into them.");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    public static string ReturnJumpable() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("You need to try harder if you want to reach Valhalla.");
        deathMessages.Add("It's not about how high you jump. It's about at least doing it.");
        deathMessages.Add("Take a leap of faith... or take a plunge to death.");
		deathMessages.Add("Remember your warrior training!");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    public static string ReturnDuckable() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("To duck or not to duck... that is the question.");
        deathMessages.Add("Death is just nature's way of telling you to slow down. ");
		deathMessages.Add("Ducking is key to surviving in this game my friend!");
        deathMessages.Add("You're going to need to be quicker if you want to reach Valhalla.");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    /// <summary>
    /// Three lines, each returned with equal chance.
    /// </summary>
    public static string ReturnDraugr() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("Congratz! You made a new friend. Unfortunately... he killed you!");
        deathMessages.Add("The nights are dangerous. Be aware!");
        deathMessages.Add("Try to avoid evil ghosts... just sayin' ");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    /// <summary>
    /// Three lines, each returned with equal chance.
    /// </summary>
    public static string ReturnKiller() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("Well. It's a good thing this is a game. You get second chances.");
        deathMessages.Add("Maybe next time you'll be quicker.");
		deathMessages.Add("Try to make quick decision. They are your friend.");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }

    /// <summary>
    /// Three lines, each returned with equal chance.
    /// </summary>
    public static string ReturnFire() {
        List<string> deathMessages = new List<string>();

        deathMessages.Add("NewsFlash! Jumping in fire is bad for your health...");
        deathMessages.Add("Try to avoid jumping head-on into fire.");
        deathMessages.Add("So close... I'm sure next time you'll be better at avoiding fire.");

        return deathMessages[Random.Range(0, deathMessages.Count)];
    }
}
