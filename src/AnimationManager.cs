/*
 * Routes hero animation commands to one shared GameHero. Awake sets the scene-wide Instance and
 * Start builds the GameHero. Callers can run a command on the current hero. They can also swap in
 * a new hero object, deactivate it, and run the command once the frame has finished.
 */
using System.Collections;
using Ixviren.Animation;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    private GameHero gameHero;

    public static AnimationManager Instance { get; private set; }

    private void Awake()
    {
        //inform our manager that we exist on this scene
        Instance = this;
    }

    private void Start()
    {
        // The GameHero constructor reads FXManager.Instance, so SetHero and both Execute methods
        // work only after Start has run.
        gameHero = new GameHero();
    }

    public void ExecuteCommand(IHeroAnimCommand command)
    {
        command.Execute(gameHero);
    }

    public void SetHero(GameObject newHero)
    {
        gameHero.info = newHero.GetComponent<AnimationInfo>();
        gameHero.hero = newHero.GetComponent<Animation>();
    }

    public void ExecuteTemporaryCommand(IHeroAnimCommand command, GameObject heroForThisAnimation)
    {
        SetHero(heroForThisAnimation);
        heroForThisAnimation.SetActive(false);
        StartCoroutine(DelayAnimation(command, heroForThisAnimation));
    }

    private IEnumerator DelayAnimation(IHeroAnimCommand command, GameObject heroForThisAnimation)
    {
        yield return new WaitForEndOfFrame();
        command.Execute(gameHero);
    }

    public void SetDeathAnimation(ObjectInfo.DeathAnimation anim)
    {
        gameHero.deathAnimaton = anim;
    }
}
