namespace DFe.Entity
{
    /// <summary>
    /// The operation's switches: each tax is calculated only where its switch is set.
    /// </summary>
    public class OperacaoDFe
    {
        public bool CalculaICMS { get; set; }

        public bool CalculaIPI { get; set; }

        public bool CalculaPIS { get; set; }

        public bool CalculaCOFINS { get; set; }

        public bool CalculaISS { get; set; }
    }
}
