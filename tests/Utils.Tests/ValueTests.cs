/*
 * These tests pin down the behaviour of the static Utils helpers by calling them with fixed inputs
 * and checking the exact results. They cover clamping, angles, layer masks, rays, random values,
 * time and date text, settings parsing, indexed parameters, sound falloff, gradients and console
 * diagnostics. Where a helper reports a problem or prints a diagnostic instead of throwing, the
 * call runs inside Logs.Of so the captured error or output text can be checked alongside the
 * returned value.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Values, text, time, layers and gradients.
public class ValueTests
{
    public ValueTests()
    {
        // xUnit builds a new instance for every test, so each test starts with '.' as the decimal
        // mark and invariant date formats unless it sets a culture itself.
        CultureInfo.CurrentCulture=CultureInfo.InvariantCulture;
    }

    [Fact]
    public void FirstFreeSlotOrMinusOneAndAnErrorWhenFull()
    {
        // The first null is at index 1, so a free slot after a filled one is found.
        Assert.Equal( 1, Utils.SearchFirstFreeSpaceStringArray( new[] { "a", null, null } ) );

        int i=0;
        // Logs.Of takes an Action, so the result is passed out through the captured variable i.
        string sErr=Logs.Of( () => i=Utils.SearchFirstFreeSpaceStringArray( new[] { "a" } ) ).Error;

        Assert.Equal( -1, i );
        Assert.Contains( "No Free space", sErr );
    }

    [Fact]
    public void ClampsAndTrims()
    {
        // Each component is clamped to [-1, 1]: 2 becomes 1, -3 becomes -1 and 0.5 is kept.
        Assert.Equal( new Vector3( 1, -1, 0.5f ), Utils.Clamp( new Vector3( 2, -3, 0.5f ) ) );
        // Both bounds are inclusive: -1 rises to 0, 2 is kept and 5 drops to 3.
        Assert.Equal( new[] { 0, 2, 3 }, new[] { -1, 2, 5 }.Select( v => Utils.ClampInt( v, 0, 3 ) ) );

        float f=7;
        // TrimFloat writes back through ref: 7 is above the maximum 5 and becomes 5, and that 5
        // then falls below the next minimum 6 and becomes 6.
        Utils.TrimFloat( ref f, 0, 5 );
        Assert.Equal( 5, f );
        Utils.TrimFloat( ref f, 6, 9 );
        Assert.Equal( 6, f );
    }

    [Fact]
    public void AngleIsWrappedBy360BeforeTheClosedRange()
    {
        // 370 wraps to 10, which is the upper bound, so the range is closed.
        Assert.True( Utils.IsAngleWithingAngles( 370, 0, 10 ) );
        Assert.False( Utils.IsAngleWithingAngles( 370, 10.05f, 20 ) );
        // -10 wraps to 350, which equals both bounds, so a zero-width range still matches.
        Assert.True( Utils.IsAngleWithingAngles( -10, 350, 350 ) );
        Assert.True( Utils.IsAngleWithingAngles( 90, 90, 180 ) );
        // Only the angle is wrapped, so the bounds 365 to 375 never contain the 10 that 370 would
        // wrap to.
        Assert.False( Utils.IsAngleWithingAngles( 10, 365, 375 ) );
    }

    [Fact]
    public void LayerMasksHoldTheLayersTheirNamesSay()
    {
        int iItem=LayerMask.NameToLayer( "Item" );

        Assert.Equal( 1 << iItem, Utils.ItemLayer );
        Assert.Equal( (1 << 0) | (1 << 8), Utils.ms_iLayerMask_Physical );
        Assert.True( Utils.IsInLayerMask( LayerMask.NameToLayer( "Building" ), Utils.ms_iLayerMask_MovementBlocking ) );
        Assert.True( Utils.IsInLayerMask( iItem, Utils.ms_iLayerMask_MovementBlocking ) );
        Assert.False( Utils.IsInLayerMask( LayerMask.NameToLayer( "Terrain" ), Utils.ms_iLayerMask_MovementBlocking ) );
        // In C# a shift count of -1 uses only its low five bits, so 1 << -1 is 1 << 31, which is
        // int.MinValue.
        Assert.Equal( -1, LayerMask.NameToLayer( "NoSuchLayer" ) );

        // A name missing from the settings would set the top bit and make the mask negative.
        foreach( var f in typeof( Utils ).GetFields().Where( f => f.Name.StartsWith( "ms_iL" ) || f.Name.StartsWith( "Item" ) ) )
        {
            // GetValue(null) reads the static fields, and the field name is passed as the failure
            // message.
            Assert.True( (int)f.GetValue( null )>0, f.Name );
        }
    }

    [Fact]
    public void RayMeetsTheHorizontalPlane()
    {
        // From height 10 the ray must fall 8 to reach y=2, and with direction (0,-1,1) it moves 8
        // along z while doing so.
        Vector3 v=Utils.GetPointOnPlaneXZ( new Ray( new Vector3( 0, 10, 0 ), new Vector3( 0, -1, 1 ) ), 2 );
        Assert.Equal( 2, v.y, 4 );
        Assert.Equal( 8, v.z, 4 );

        // A ray parallel to the plane drops its origin onto it.
        Assert.Equal( new Vector3( 1, 2, 3 ), Utils.GetPointOnPlaneXZ( new Ray( new Vector3( 1, 5, 3 ), Vector3.forward ), 2 ) );
    }

    [Fact]
    public void RandomValuesStayInTheirRanges()
    {
        bool bNeg=false;
        bool bPos=false;

        // The 200 draws give the random helpers many chances to step outside their ranges.
        for( int a=0;a<200;a++ )
        {
            Vector3 v=Utils.RandomVector( 2 );
            Assert.True( new[] { v.x, v.y, v.z }.All( f => f>=-2 && f<=2 ) );

            v=Utils.RandomizeVector( new Vector3( 10, 20, 30 ), 1 )-new Vector3( 10, 20, 30 );
            // The 0.0001 margin covers float rounding after the offsets of 10 to 30 are
            // subtracted.
            Assert.True( new[] { v.x, v.y, v.z }.All( f => f>=-1.0001f && f<=1.0001f ) );

            float f=Utils.RandomNumberInRangeWithRandomSign( 1, 2 );
            Assert.InRange( Math.Abs( f ), 1, 2 );
            bNeg|=f<0;
            bPos|=f>0;

            // Chance uses a percent scale: 0 never succeeds and 100 always does.
            Assert.False( Utils.Chance( 0 ) );
            Assert.True( Utils.Chance( 100 ) );

            // Two turns of at most 10 degrees each keep the length and move the vector 20 degrees at most.
            v=new Vector3( 0, 0, 3 );
            Utils.RandomRotateVector( ref v, Vector3.up, 10 );
            Assert.Equal( 3, v.magnitude, 3 );
            Assert.True( Vector3.Dot( v.normalized, Vector3.forward )>=Math.Cos( 20.01*Math.PI/180 ) );
        }

        // With a random sign on every draw, both signs should appear across the 200 draws.
        Assert.True( bNeg && bPos );
    }

    [Fact]
    public void SecondsToText()
    {
        // 3725.9 s is 1 h, 2 min and 5.9 s, and the fraction is dropped, so the result shows 05
        // rather than 06.
        Assert.Equal( "1:02:05", Utils.TimeToString( 3725.9f ) );
        Assert.Equal( "1h 02m", Utils.TimeToStringHM( 3725 ) );
        Assert.Equal( "1:02", Utils.TimeToStringHM2( 3725 ) );
        Assert.Equal( "1:02:05", Utils.TimeToStringHMS( 3725 ) );
        // 3725.5 s is 62 min, but only 2 min appear, so hours are dropped and not folded into the
        // minutes; the 0.5 s shows as 500.
        Assert.Equal( "2:05:500", Utils.TimeToStringMilisecs( 3725.5f ) );
        // 90061 s is 86400 + 3600 + 60 + 1, so the single second is dropped and the parts are
        // separated by three spaces.
        Assert.Equal( "1 d   1 h   1 m", Utils.TimeToStringDHM( 90061 ) );
        // The separator after the hours part is kept as trailing spaces.
        Assert.Equal( "1 d   1 h   ", Utils.TimeToStringDH( 90061 ) );
    }

    [Theory]
    [InlineData( "1.5h", 5400 )]
    [InlineData( "2d", 172800 )]
    [InlineData( "0.5d", 43200 )]
    [InlineData( "3m", 180 )]
    [InlineData( "1.5m", 90 )]
    [InlineData( "45", 45 )]
    [InlineData( "2.5", 2.5 )]
    public void TextToSecondsByUnit( string s, float fSeconds )
    {
        // h multiplies by 3600 (1.5 × 3600 = 5400), d by 86400 and m by 60, and a number with no
        // unit is taken as seconds, fractions included.
        Assert.Equal( fSeconds, Utils.TimeFromStringSeconds( s ) );
    }

    [Fact]
    public void MalformedTimeTextThrows()
    {
        // Clock-style text is not accepted.
        Assert.Throws<FormatException>( () => Utils.TimeFromStringSeconds( "1:30" ) );
    }

    [Fact]
    public void SmoothFadeEasesFromZeroToOne()
    {
        Assert.Equal( 0, Utils.SmoothFade( 0 ), 5 );
        Assert.Equal( 0.5f, Utils.SmoothFade( 0.5f ), 5 );
        Assert.Equal( 1, Utils.SmoothFade( 1 ), 5 );
        // At a quarter the result is well below the linear 0.25, so the curve starts slowly.
        Assert.Equal( 0.1464f, Utils.SmoothFade( 0.25f ), 3 );
    }

    [Fact]
    public void TextHelpers()
    {
        Assert.Equal( "abc", Utils.RemoveAllFromText( "a-b-c", "-" ) );
        Assert.Equal( "abc", Utils.ExtractString( "x[abc]y", "[", "]" ) );
        // A missing closing delimiter throws rather than returning an empty string.
        Assert.Throws<ArgumentOutOfRangeException>( () => Utils.ExtractString( "x[abc", "[", "]" ) );
        Assert.Equal( TextAnchor.MiddleCenter, Utils.TextAnchorFromString( "MiddleCenter" ) );
        Assert.Equal( TextAnchor.UpperLeft, Utils.TextAnchorFromString( "UpperLeft" ) );
        // Any unrecognised name falls back to LowerRight.
        Assert.Equal( TextAnchor.LowerRight, Utils.TextAnchorFromString( "anything" ) );
        Assert.Equal( "a, b", Utils.GetStringFromArrayWithBetween( new[] { "a", "b" }, ", " ) );
        // An empty array gives null, not an empty string.
        Assert.Null( Utils.GetStringFromArrayWithBetween( new string[0], ", " ) );
        Assert.Equal( "1 234 567", Utils.IntToStringWithSpaces( 1234567 ) );
        // The minus sign is kept apart from the digits by a space.
        Assert.Equal( "- 123", Utils.IntToStringWithSpaces( -123 ) );
    }

    [Fact]
    public void SettingsTextToValues()
    {
        Assert.True( Utils.IsTrue( "True" ) );
        Assert.False( Utils.IsTrue( null ) );
        Assert.True( Utils.IsOn( "on" ) );
        // IsTrue treats null as false, while IsOn throws on it.
        Assert.Throws<NullReferenceException>( () => Utils.IsOn( null ) );
        Assert.Equal( 42, Utils.GetInt( "42" ) );
        Assert.Equal( -7, Utils.StringToInt( "-7" ) );

        // The input has the same shape as Unity's Color text.
        Color c=Utils.ColorFromString( "RGBA(1, 0.5, 0, 1)" );
        Assert.Equal( new[] { 1, 0.5f, 0, 1 }, new[] { c.r, c.g, c.b, c.a } );

        Assert.Equal( new Vector2( 1.5f, 2 ), Utils.Vector2FromString( "(1.5, 2)" ) );
        // Vector2FromString needs the parentheses, while StringToVector3 accepts text with or
        // without them.
        Assert.Throws<IndexOutOfRangeException>( () => Utils.Vector2FromString( "1,2" ) );
        Assert.Equal( new Vector3( 1.5f, 2, -3 ), Utils.StringToVector3( "(1.5,2,-3)" ) );
        Assert.Equal( new Vector3( 1.5f, 2, -3 ), Utils.StringToVector3( "1.5,2,-3" ) );
    }

    [Fact]
    public void GetFloatTakesBothDecimalMarksInAnyCultureAndLogsWhatItCannotParse()
    {
        // German culture uses ',' as the decimal mark, so both marks are tested where '.' would
        // not be the default.
        CultureInfo.CurrentCulture=new CultureInfo( "de-DE" );

        Assert.Equal( 1.5f, Utils.GetFloat( "1.5" ) );
        Assert.Equal( 1.5f, Utils.GetFloat( "1,5" ) );
        Assert.Equal( 1000f, Utils.GetFloat( "1E3" ) );
        Assert.Equal( 3f, Utils.GetFloat( "3" ) );
        // Plain text throws, while the dotted but unparsable "a.b" below is logged and returns 0,
        // so the two inputs take different failure paths.
        Assert.Throws<FormatException>( () => Utils.GetFloat( "x" ) );

        // Starting f at 1 shows that the 0 comes from GetFloat.
        float f=1;
        Assert.Contains( "I cant parse to float: a.b", Logs.Of( () => f=Utils.GetFloat( "a.b" ) ).Error );
        Assert.Equal( 0, f );
    }

    [Fact]
    public void DatesToTextAndBack()
    {
        DateTime dt=new DateTime( 2026, 1, 2, 3, 4, 5 );
        CultureInfo de=new CultureInfo( "de-DE" );

        // The universal form is month/day/year with a 24-hour clock, whatever the culture.
        Assert.Equal( "01/02/2026 03:04:05", Utils.DateTimeToStringUniversal( dt ) );
        Assert.Equal( "02.01.2026 03:04:05", Utils.DateTimeToString( dt, de ) );
        // Parsing with the same culture gives back the original value.
        Assert.Equal( dt, Utils.StringToDateTime( "02.01.2026 03:04:05", de ) );
    }

    [Fact]
    public void ParameterByIndexFromASplitLine()
    {
        // The entries are an int, an empty entry, a float written with a comma, and plain text.
        string[] arr={ "5", "", "1,5", "x" };
        int i=1;
        float f=0;
        string s="keep";

        Assert.True( Utils.CheckParamWithIndex( ref i, arr, 0 ) );
        Assert.Equal( 5, i );
        Assert.True( Utils.CheckParamWithIndex( ref f, arr, 2 ) );
        Assert.Equal( 1.5f, f );
        Assert.Equal( "x", Utils.CheckParamWithIndex( arr, 3 ) );

        // An empty entry keeps the caller's default, except for strings.
        Assert.False( Utils.CheckParamWithIndex( ref i, arr, 1 ) );
        Assert.Equal( 5, i );
        // For strings, the empty entry counts as a value, so "keep" is overwritten and true is
        // returned.
        Assert.True( Utils.CheckParamWithIndex( ref s, arr, 1 ) );
        Assert.Equal( "", s );
    }

    [Fact]
    public void ParameterPastTheEndIsLoggedAndLeftAlone()
    {
        // The preset values show that a failed lookup leaves the int unchanged and returns false.
        int i=9;
        string s=null;
        bool b=true;
        string sErr=Logs.Of( () =>
        {
            b=Utils.CheckParamWithIndex( ref i, new[] { "1" }, 1 );
            // The string overload returns null when the index is past the end.
            s=Utils.CheckParamWithIndex( new[] { "1" }, 4 );
        } ).Error;

        Assert.False( b );
        Assert.Equal( 9, i );
        Assert.Null( s );
        Assert.Contains( "error at index: 1", sErr );
        Assert.Contains( "error at index: 4", sErr );
    }

    [Fact]
    public void SoundFallsOffLinearlyToFiftyTimesItsPower()
    {
        // Power 2 reaches 50 × 2 = 100, so at distance 25 the volume is 1 − 25/100 = 0.75.
        Assert.Equal( 0.75f, Utils.SoundVolumeAt( 25, 2 ), 5 );
        Assert.Equal( 0, Utils.SoundVolumeAt( 150, 2 ) );
        // Power 0 gives a zero range, and the result is 0 instead of a division fault.
        Assert.Equal( 0, Utils.SoundVolumeAt( 0, 0 ) );
    }

    [Fact]
    public void GradientsBlendAtTheUnionOfTheirKeyTimes()
    {
        Gradient a=new Gradient();
        Gradient b=new Gradient();
        a.SetKeys( new[] { new GradientColorKey( new Color( 0, 0, 0, 1 ), 0 ), new GradientColorKey( new Color( 1, 1, 1, 1 ), 1 ) },
            new[] { new GradientAlphaKey( 0, 0 ), new GradientAlphaKey( 1, 1 ) } );
        b.SetKeys( new[] { new GradientColorKey( new Color( 1, 0, 0, 1 ), 0 ), new GradientColorKey( new Color( 0, 0, 1, 1 ), 0.5f ) },
            new[] { new GradientAlphaKey( 1, 0 ) } );

        // The colour key times {0, 1} and {0, 0.5} join to three times, and the alpha key times
        // {0, 1} and {0} join to two.
        Gradient q=Utils.LerpGradient( a, b, 0.5f );
        Color c=q.Evaluate( 0.5f );

        Assert.Equal( 3, q.colorKeys.Length );
        Assert.Equal( 2, q.alphaKeys.Length );
        // At 0.5, a is grey 0.5 with alpha 0.5 and b is blue with alpha 1, so the halfway values
        // are r = g = 0.25 and b = a = 0.75.
        Assert.Equal( new[] { 0.25f, 0.25f, 0.75f, 0.75f }, new[] { c.r, c.g, c.b, c.a } );

        Assert.Empty( Utils.LerpLerpGradientNoAlpha( a, b, 0.5f ).alphaKeys );
        Assert.Equal( 3, Utils.LerpLerpGradientNoAlpha( a, b, 0.5f ).colorKeys.Length );
        Assert.Empty( Utils.LerpLerpGradientNoColor( a, b, 0.5f ).colorKeys );
        Assert.Equal( 2, Utils.LerpLerpGradientNoColor( a, b, 0.5f ).alphaKeys.Length );
    }

    [Fact]
    public void SeasonPeriodWrapsAround()
    {
        // With the period running from 3 round to 1, season 0 lies inside and season 2 outside.
        Assert.True( Utils.CheckIfInSeasonPeriod( 0, 3, 1 ) );
        Assert.False( Utils.CheckIfInSeasonPeriod( 2, 3, 1 ) );
        // A period whose start and end are the same season contains that season.
        Assert.True( Utils.CheckIfInSeasonPeriod( 1, 1, 1 ) );
    }

    [Fact]
    public void DiagnosticLogs()
    {
        string sOut=Logs.Of( () =>
        {
            // 0.5 s is printed as 500 ms.
            Utils.ShowTimeInMs( 0.5f, "load" );
            Utils.ShowFreeMemory();
            // These write Unity rich-text colour tags to standard output rather than the error
            // stream.
            Utils.DebugRed( "r" );
            Utils.DebugGreen( "g" );
            Utils.DebugColor( "b", "blue" );
        } ).Out;

        Assert.Contains( "load time: 500 ms", sOut );
        Assert.Matches( "Memory left: [0-9]+", sOut );
        Assert.Contains( "<color=red>r</color>", sOut );
        Assert.Contains( "<color=green>g</color>", sOut );
        Assert.Contains( "<color=blue>b</color>", sOut );
    }
}
