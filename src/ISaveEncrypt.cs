/// <summary>
/// Encrypts save data with enc_key; data holds the encrypted bytes.
/// </summary>
public interface ISaveEncrypt
{
	string enc_key { get; set; }
	byte[] data { get; set; }
	byte[] encode(byte[] dec);
	byte[] decode(byte[] enc);
}
