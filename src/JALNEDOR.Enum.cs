/// <summary>
/// Lists picture file kinds by extension: gif, jpg, jpeg, bmp and swf.
/// </summary>
public enum pictype
{
    gif, jpg, jpeg, bmp,swf
}
