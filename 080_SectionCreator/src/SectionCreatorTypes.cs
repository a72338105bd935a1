namespace SectionCreator
{
    /// <summary>
    /// A hole offered to the form (SectionCreatorForm.4.cs AllHoles/SelectedHoles). No member is read.
    /// </summary>
    internal interface IHole
    {
    }

    /// <summary>
    /// An attribute offered to the form (SectionCreatorForm.4.cs _allAttributes). No member is read.
    /// </summary>
    internal class SectionCreatorAttribute
    {
    }
}
