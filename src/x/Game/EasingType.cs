namespace x.Game
{
    /// <summary>
    /// One value per curve of App.Easing2.EasingLookup; Default has no curve of its own and
    /// GetEasingFunction gives it the linear one.
    /// </summary>
    public enum EasingType
    {
        Default,
        Linear,
        QuadraticIn,
        QuadraticOut,
        QuadraticInOut,
        QuadraticOutIn,
        CubicIn,
        CubicOut,
        CubicInOut,
        CubicOutIn,
        QuarticIn,
        QuarticOut,
        QuarticInOut,
        QuarticOutIn,
        QuinticIn,
        QuinticOut,
        QuinticInOut,
        QuinticOutIn,
        SinusoidalIn,
        SinusoidalOut,
        SinusoidalInOut,
        SinusoidalOutIn,
        ExponentialIn,
        ExponentialOut,
        ExponentialInOut,
        ExponentialOutIn,
        CircularIn,
        CircularOut,
        CircularInOut,
        CircularOutIn,
        ElasticIn,
        ElasticOut,
        ElasticInOut,
        ElasticOutIn,
        BackIn,
        BackOut,
        BackInOut,
        BackOutIn,
        BounceIn,
        BounceOut,
        BounceInOut,
        BounceOutIn,
        Spring
    }
}
