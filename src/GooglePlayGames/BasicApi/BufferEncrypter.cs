namespace GooglePlayGames.BasicApi {
	/// Encrypts or decrypts an opaque byte buffer.
	public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
