/*
 * Shows a neon text banner over the background when a game effect starts and fades it out when the
 * effect ends. Awake subscribes handlers to static GameManager and GameCycle events, and OnDestroy
 * removes the same set so the static events keep no handler for a destroyed instance. Each begin
 * handler picks a caption and colour and calls Show, which fills both labels and plays every alpha
 * tween forward. End handlers play the tweens backward, and game init or game over makes both
 * labels transparent.
 */
using System;
using UnityEngine;

public class BackgroundFeedback : MonoBehaviour
{
    public UILabel neonCenterLabel;
    public UILabel neonBorderLabel;

    public TweenAlpha[] neonTween;

    public Color freezeColor;
    public Color frenzyColor;
    public Color coinsColor;
    public Color timeStopColor;
    public Color favoriteFoodColor;
    public Color pepperSafeColor;
    public Color extraLifeColor;

    void Awake()
    {
        GameManager.OnBottleEffectBegan += OnBottleEffectBegan;
        // All four end events share OnEffectEnd, and the compiler picks whichever overload matches
        // each event's delegate type.
        GameManager.OnBottleEffectEnded += OnEffectEnd;
        GameManager.OnColdWaterBegan += OnColdWaterBegan;        
        GameManager.OnTimeFreezeBegan += OnTimeFreezeBegan;
        GameManager.OnSpecialMenuBegan += OnSpecialMenuBegan;
        GameManager.OnColdWaterEnded += OnEffectEnd;
        GameManager.OnTimeFreezeEnded += OnEffectEnd;
        GameManager.OnSpecialMenuEnded += OnEffectEnd;

        GameCycle.OnGameInit += ResetNeon;
        GameCycle.OnGameOver += ResetNeon;
    }

    void OnDestroy()
    {
        GameManager.OnBottleEffectBegan -= OnBottleEffectBegan;
        GameManager.OnBottleEffectEnded -= OnEffectEnd;
        GameManager.OnColdWaterBegan -= OnColdWaterBegan;        
        GameManager.OnTimeFreezeBegan -= OnTimeFreezeBegan;
        GameManager.OnSpecialMenuBegan -= OnSpecialMenuBegan;
        GameManager.OnColdWaterEnded -= OnEffectEnd;
        GameManager.OnTimeFreezeEnded -= OnEffectEnd;
        GameManager.OnSpecialMenuEnded -= OnEffectEnd;

        GameCycle.OnGameInit -= ResetNeon;
        GameCycle.OnGameOver -= ResetNeon;
    }

    void OnBottleEffectBegan(Bottle bottle)
    {
        // Bottle kinds without a case below show no banner.
        StopAllCoroutines();

        switch(bottle.Type)
        {
            case Bottle.Kind.ColdDrink:
                Show("Freeze!", freezeColor);
                break;
                
            case Bottle.Kind.EnergyDrink:
                Show("Frenzy!", frenzyColor);
                break;
                
            case Bottle.Kind.Tip:
                Show("Bonus Coins!", coinsColor);
                break;
        }
    }

    void OnColdWaterBegan()
    {
        Show("Pepper Safe!", pepperSafeColor);
    }

    void OnTimeFreezeBegan()
    {
        Show("Time Stop!", timeStopColor);
    }

    void OnSpecialMenuBegan()
    {
        Show("Favorite Food Time!", favoriteFoodColor);
    }

    /// <summary>
    /// This parameterless form can be bound where no argument is passed; it forwards null to the
    /// Bottle overload, which ignores its argument.
    /// </summary>
    void OnEffectEnd() { OnEffectEnd(null); }

    void OnEffectEnd(Bottle bottle = null)
    {
        foreach (TweenAlpha t in neonTween)
            t.Play(false);
    }

    void ResetNeon() { ResetNeon(GameMode.Normal); }

    void ResetNeon(GameMode mode = GameMode.Normal)
    {
        // White with zero alpha hides both labels until a tween raises the alpha again.
        neonCenterLabel.color = new Color(1, 1, 1, 0);
        neonBorderLabel.color = new Color(1, 1, 1, 0);
    }

    void Show(string text, Color color)
    {
        neonCenterLabel.text = text;
        neonBorderLabel.text = text;

        // Only the border label takes the effect colour; the centre label keeps the colour it
        // already has.
        neonBorderLabel.color = color;

        foreach (TweenAlpha t in neonTween)
            t.Play(true);
    }

    void SetText(string text)
    {
        neonCenterLabel.text = text;
        neonBorderLabel.text = text;
    }
}
