/// <summary>
/// Camera contract with paired enable and disable calls.
/// </summary>
public interface ICam {
    void DoEnable();
    void DoDisable();
}
