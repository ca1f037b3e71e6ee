/*
 * Exposes the screen images as Bitmap properties, each one loaded on demand from a PNG embedded in
 * the assembly under the AlbeTor.Properties prefix.
 */
using System.Drawing;

namespace AlbeTor.Properties
{
    /// <summary>
    /// The images of the screens, embedded in the assembly (blank placeholders).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Every property read builds a new Bitmap from the resource stream, so callers get a fresh
        /// object each time; for example, Back reads AlbeTor.Properties.Back.png. A missing
        /// resource yields a null stream, and the Bitmap constructor throws.
        /// </summary>
        private static Bitmap Imagem(string nome)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("AlbeTor.Properties." + nome + ".png"));
        }

        internal static Bitmap Fundo_Fox { get { return Imagem("Fundo_Fox"); } }
        internal static Bitmap LOGO_BELTARO { get { return Imagem("LOGO_BELTARO"); } }
        internal static Bitmap Back { get { return Imagem("Back"); } }
        internal static Bitmap Back_48 { get { return Imagem("Back_48"); } }
        internal static Bitmap Next { get { return Imagem("Next"); } }
        internal static Bitmap Next_48 { get { return Imagem("Next_48"); } }
        internal static Bitmap Home { get { return Imagem("Home"); } }
        internal static Bitmap Home_48 { get { return Imagem("Home_48"); } }
        internal static Bitmap LoginButton { get { return Imagem("LoginButton"); } }
        internal static Bitmap False { get { return Imagem("False"); } }
    }
}
