namespace x.Game
{
    /// <summary>
    /// The states of the camera, one for each App.Camera.States class (InterpCameraState,
    /// OffsetCameraState, AnimationCameraState, IdleCameraState, RushCameraState, ShakeCameraState).
    /// </summary>
    public enum CameraState
    {
        S_Interp,
        S_OffSet,
        S_Animation,
        S_Idle,
        S_Rush,
        S_Shake
    }
}
