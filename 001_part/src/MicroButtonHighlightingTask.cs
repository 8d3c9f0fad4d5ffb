/*
 * Pairs a micro button with the time its highlight is scheduled to start; both values are fixed at
 * construction and only read afterwards.
 */
using UnityEngine;

public class MicroButtonHighlightingTask
{
    private float sheduledStartTime;
    private int xGrid;
    private int yGrid;
    private MicroButton button;

    public MicroButtonHighlightingTask(float sheduledStartTime, MicroButton button) {
        this.sheduledStartTime = sheduledStartTime;
        this.button = button;
    }

    public float SheduledStartTime
    {
        get {
            return sheduledStartTime;
        }
    }

    public MicroButton Button
    {
        get {
            return button; 
        }
    }
}
