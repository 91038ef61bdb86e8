/*
 * Maps a raw situation byte from fight data to the camera group that should frame a move:
 * standing, clinch or ground. Bytes that are not defined Situation values, and defined values that
 * no case lists, both resolve to the standing group, so the method never fails on unexpected
 * input.
 */
using System;

public class AnimationEnums
{
    public static MoveCameraGroup GetCameraGroup(byte situationID)
    {
        Situation situation = Situation.standing;

        // Checking before the cast means an undefined byte keeps the standing default instead of
        // becoming an unnamed enum value, so a byte past the last defined situation returns
        // Standing.
        if (Enum.IsDefined(typeof(Situation), situationID))
        {
            situation = (Situation)situationID;
        }

        switch (situation)
        {
            case Situation.standing:
                return MoveCameraGroup.Standing;
            case Situation.clinch:
                return MoveCameraGroup.Clinch;

            // Every grounded position shares the single ground group, whichever fighter is on top
            // or applying the hold.
            case Situation.ground:
            case Situation.submittedground:
            case Situation.submitterground:
            case Situation.deepsubmitted:
            case Situation.deepsubmitter:
            case Situation.topmount:
            case Situation.topmountedontheback:
            case Situation.dominanthalfguard:
            case Situation.inferiorhalfguard:
            case Situation.armbarvictim:
            case Situation.leglockvicttim:
            case Situation.headlockgroundvictim:
            case Situation.guillotinechokedontheground:
            case Situation.fullguardontop:
            case Situation.fullguardontheback:
            case Situation.americanavictim:
            case Situation.sidemounttop:
            case Situation.sidemountunder:
            case Situation.performinganarmtriangle:
            case Situation.chockedbyarmtriangle:
            case Situation.holdsopponentdown:
            case Situation.standinginsideguard:
            case Situation.stuckinclosedguard:
            case Situation.performinganarmbar:
            case Situation.performingakimura:
            case Situation.kneelinginsideguard:
            case Situation.rubberguardonyourback:
            case Situation.lockedinrubberguard:
            case Situation.beinghelddown:
            case Situation.peformingaspinallock:
            case Situation.attemptingaguillotinechoke:
            case Situation.performingamericana:
                return MoveCameraGroup.Ground;

            default:
                return MoveCameraGroup.Standing;
        }
    }

}
