namespace AlbeTor
{
    public static class Conversor
    {
        /// <summary>
        /// The number in the text, else padrao.
        /// </summary>
        public static int ToIntDef(string texto, int padrao)
        {
            int valor;
            return int.TryParse(texto, out valor) ? valor : padrao;
        }
    }
}
