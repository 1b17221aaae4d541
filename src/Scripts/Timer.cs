/*
 * A list of phase lengths in seconds, stepped by Update from Time.deltaTime: when a phase's
 * elapsed time reaches its length the next phase starts at zero, and after the last phase Finished
 * is set and Update stops counting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    public List<float> Phases = new List<float>();
    /// <summary>
    /// Index into Phases of the phase being timed.
    /// </summary>
    public int CurrentPhase = 0;
    public bool Finished = false;
    public float ElapsedTime = 0f;     //time in the current phase

    public Timer(float firstPhaseLength)
    {
        Phases.Add(firstPhaseLength);
    }

    public void AddPhase(float length)
    {
        Phases.Add(length);
    }

    public void Start()
    {
        // Resets to the state the constructor leaves, so it only matters for rerunning a timer.
        CurrentPhase = 0;
        ElapsedTime = 0f;
        Finished = false;
    }

    public void Update()
    {
        if (Finished == true)
        {
            return;
        }

        ElapsedTime += Time.deltaTime;

        if (ElapsedTime >= GetCurrentPhaseLength())   //at most one phase a frame, so every phase is seen
        {
            // Any overshoot is dropped: a 1.0 s phase at 0.98 plus a 0.05 s frame ends at 1.03,
            // and the next phase starts at 0, not 0.03.
            NextPhase();
        }
    }

    public void NextPhase()
    {
        if (CurrentPhase + 1 < Phases.Count)
        {
            CurrentPhase++;
            ElapsedTime = 0f;
        }
        else
        {
            // ElapsedTime is not reset on the last phase, so the percentage stays at 1 once
            // finished.
            Finished = true;
        }
    }

    public float GetCurrentPhaseLength()
    {
        return Phases[CurrentPhase];
    }

    public float GetPercentage()
    {
        // Clamped because ElapsedTime can pass the phase length in the frame the phase ends: 1.03
        // of 1.0 gives 1, not 1.03.
        return Math.Min(ElapsedTime / GetCurrentPhaseLength(), 1f);
    }

    public float GetPercentageInv()
    {
        return 1f - GetPercentage();
    }
}
