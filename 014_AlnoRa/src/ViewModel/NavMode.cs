
/*
 * Defines NavMode, listing three navigation modes: ThreeDOrbit, ThreeDWalk and TwoDView.
 */
namespace AlnoRa.ViewModel
{
    internal enum NavMode { ThreeDOrbit, ThreeDWalk, TwoDView }
}
