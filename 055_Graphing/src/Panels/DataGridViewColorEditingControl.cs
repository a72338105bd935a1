namespace Galrono.Windows.Forms
{
    /// <summary>
    /// The editing control of a colour cell, as the bin grid expects it: a colour button whose
    /// "automatic" choice is labelled by Automatic. (047's DataGridViewColorCell edits in place
    /// and shows no editing control, so the grid never meets one.)
    /// </summary>
    public class DataGridViewColorEditingControl : ColorButton
    {
        public string Automatic { get; set; }
    }
}
