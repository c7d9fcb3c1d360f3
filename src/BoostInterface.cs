/// <summary>
/// A timed shop boost run by BoosterManagerScript: Init applies it, End is polled every GetFrequency
/// seconds until it returns true, Cancel undoes it, ExtendBoostEnd pushes its end later.
/// </summary>
public interface BoostInterface
{
    void Init();
    bool End();
    void Cancel();
    void ExtendBoostEnd();
    string GetName();
    float GetFrequency();
}
