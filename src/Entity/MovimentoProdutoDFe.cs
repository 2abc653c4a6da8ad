/*
 * Carries one item's amounts, codes and tax results as settable values, and derives the unrounded
 * ICMS, ICMS ST, IPI and PIS/COFINS bases from them. The base methods read results already stored,
 * so their answers depend on which taxes ran first. TotalBaseIcms sees Valor_IPI, and
 * TotalBasePisCofins sees Valor_ICMS, as each stands at call time.
 */
namespace DFe.Entity
{
    /// <summary>
    /// One item of the fiscal document. The tax parts read its amounts and write their bases,
    /// rates and values back into it.
    /// </summary>
    public class MovimentoProdutoDFe
    {
        public string CFOP { get; set; }

        public string COFINS_CST { get; set; }

        public string CSOSN { get; set; }

        public string CodEnqIPI { get; set; }

        public string CodigoBenefRbc { get; set; }

        public string CreditoPresumidoCodigoBenef { get; set; }

        public string DctfNatRecCofins { get; set; }

        public string DctfNatRecPIS { get; set; }

        public string ICMS_CST { get; set; }

        public string IPI_CST { get; set; }

        public string IssCodigoDeducao { get; set; }

        public string IssProcessoSuspensao { get; set; }

        public string PIS_CST { get; set; }

        public string Produto__Tipo { get; set; }

        public int IssCst { get; set; }

        public int IssExigibilidade { get; set; }

        public int MotDesIcmsSt { get; set; }

        public int modBC { get; set; }

        public int modBCST { get; set; }

        public int motDesICMS { get; set; }

        public bool DiminuirIcmsDesonerado { get; set; }

        public bool IcmsStSomaTotal { get; set; }

        public bool InformarIcmsStDesonerado { get; set; }

        public bool IssRetido { get; set; }

        public bool SomaCofinsSt { get; set; }

        public bool SomaPisSt { get; set; }

        public ProdutoUltimaCompraDFe DadoUltimaCompra { get; set; }

        /// <summary>
        /// Multiplies the per-unit values of a loaded last purchase: a withheld ST base of 10.50
        /// with quantity 3 gives 31.50 in IcmsTests.
        /// </summary>
        public decimal Qtde { get; set; }

        public decimal Valor_Total { get; set; }

        public decimal Valor_Frete { get; set; }

        public decimal Valor_Despesas_Acessorias { get; set; }

        public decimal Valor_Final { get; set; }

        public decimal AdRemIcmsMonofasico { get; set; }

        public decimal AdRemIcmsMonofasicoReducao { get; set; }

        public decimal AdRemIcmsMonofasicoRetido { get; set; }

        public decimal BaseCofinsSt { get; set; }

        public decimal BasePisSt { get; set; }

        public decimal Base_COFINS { get; set; }

        public decimal Base_ICMS { get; set; }

        public decimal Base_ICMS_ST { get; set; }

        /// <summary>
        /// Comes from the tax class's MVA and withheld rate, or from the last purchase times Qtde
        /// when one is loaded.
        /// </summary>
        public decimal Base_ICMS_ST_Ret { get; set; }

        public decimal Base_ICMS_ST_Ret_UF_Dest { get; set; }

        public decimal Base_IPI { get; set; }

        public decimal Base_PIS { get; set; }

        public decimal COFINS_Perc { get; set; }

        public decimal CofinsPercSt { get; set; }

        public decimal CreditoPresumidoPerc { get; set; }

        public decimal CreditoPresumidoValor { get; set; }

        public decimal ICMS_BCST_MVA { get; set; }

        public decimal ICMS_Perc { get; set; }

        public decimal ICMS_Perc_ST { get; set; }

        public decimal ICMS_Perc_ST_Ret { get; set; }

        public decimal ICMS_Perc_ST_Ret_UF_Dest { get; set; }

        /// <summary>
        /// The base after IcmsEfetivoPercRedBc: 1000 less 20 % gives 800.00.
        /// </summary>
        public decimal IcmsEfetivoBc { get; set; }

        public decimal IcmsEfetivoPerc { get; set; }

        public decimal IcmsEfetivoPercRedBc { get; set; }

        public decimal IcmsEfetivoValor { get; set; }

        public decimal IssCofinsPerc { get; set; }

        public decimal IssCofinsValor { get; set; }

        public decimal IssCppPerc { get; set; }

        public decimal IssCppValor { get; set; }

        public decimal IssCsllPerc { get; set; }

        public decimal IssCsllValor { get; set; }

        public decimal IssDeducao { get; set; }

        public decimal IssInssPerc { get; set; }

        public decimal IssInssValor { get; set; }

        public decimal IssIrPerc { get; set; }

        public decimal IssIrValor { get; set; }

        public decimal IssOutrasPerc { get; set; }

        public decimal IssOutrasValor { get; set; }

        public decimal IssPerc { get; set; }

        public decimal IssPisPerc { get; set; }

        public decimal IssPisValor { get; set; }

        public decimal IssValor { get; set; }

        public decimal PIS_Perc { get; set; }

        public decimal PercFcpDif { get; set; }

        public decimal Perc_Cred_ICMS { get; set; }

        public decimal Perc_IPI { get; set; }

        public decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }

        public decimal PercentualDiferimentoMonofasico { get; set; }

        public decimal PisPercSt { get; set; }

        public decimal ValorCofinsSt { get; set; }

        /// <summary>
        /// Together with ValorFcpEfet, splits vFCP: 20.00 at a 25 % deferral gives 5.00 here and
        /// 15.00 there.
        /// </summary>
        public decimal ValorFcpDif { get; set; }

        public decimal ValorFcpEfet { get; set; }

        public decimal ValorIcmsStDesonerado { get; set; }

        public decimal ValorIcmsSubstituto { get; set; }

        public decimal ValorPisSt { get; set; }

        public decimal Valor_COFINS { get; set; }

        public decimal Valor_Cred_ICMS { get; set; }

        /// <summary>
        /// The ICMS due. For a deferred CST it is what remains after the deferral, 120.01 of a
        /// 180.00 operation, while vICMSOp holds the full 180.00.
        /// </summary>
        public decimal Valor_ICMS { get; set; }

        public decimal Valor_ICMS_ST { get; set; }

        public decimal Valor_ICMS_ST_Ret { get; set; }

        public decimal Valor_ICMS_ST_Ret_UF_Dest { get; set; }

        public decimal Valor_IPI { get; set; }

        public decimal Valor_PIS { get; set; }

        public decimal pDif { get; set; }

        public decimal pFCP { get; set; }

        public decimal pFCPST { get; set; }

        public decimal pFCPSTRet { get; set; }

        public decimal pRedBC { get; set; }

        public decimal pRedBCST { get; set; }

        public decimal vBCFCP { get; set; }

        /// <summary>
        /// The whole ST base, or only its part above the ICMS base when FcpStCalculoDifBase is set.
        /// </summary>
        public decimal vBCFCPST { get; set; }

        public decimal vBCFCPSTRet { get; set; }

        public decimal vFCP { get; set; }

        public decimal vFCPST { get; set; }

        public decimal vFCPSTRet { get; set; }

        /// <summary>
        /// The relief value: for CST 40 at 10 %, 1000 / 0.9 × 0.1 = 111.11 in IcmsTests.
        /// </summary>
        public decimal vICMSDeson { get; set; }

        public decimal vICMSDif { get; set; }

        public decimal vICMSOp { get; set; }

        public MovimentoProdutoDFe()
        {
            // Codes start as empty strings, so a CST item's CSOSN reads as "" rather than null.
            CFOP = COFINS_CST = CSOSN = CodEnqIPI = CodigoBenefRbc = CreditoPresumidoCodigoBenef = DctfNatRecCofins = DctfNatRecPIS =
                ICMS_CST = IPI_CST = IssCodigoDeducao = IssProcessoSuspensao = PIS_CST = Produto__Tipo = string.Empty;
            // Amounts and codes start at zero. An empty last purchase (Ide empty) means none is
            // loaded, so the withheld parts fall back to the tax class.
            DadoUltimaCompra = new ProdutoUltimaCompraDFe();
        }

        /// <summary>
        /// ICMS base before rounding: the item total plus freight, IPI and accessory expenses
        /// where the tax class adds them.
        /// </summary>
        public decimal TotalBaseIcms(bool somaFrete, bool somaIpi, bool somaDespesasAcessorias)
        {
            // Each flag adds its amount as it stands: 1000 + 100 freight + 30 expenses = 1130 with
            // IPI off, even when Valor_IPI is 50. With somaIpi set, zero is added if IPI has not
            // been calculated yet.
            return Valor_Total +
                   (somaFrete ? Valor_Frete : decimal.Zero) +
                   (somaIpi ? Valor_IPI : decimal.Zero) +
                   (somaDespesasAcessorias ? Valor_Despesas_Acessorias : decimal.Zero);
        }

        /// <summary>
        /// ICMS ST base before rounding, by the tax class's ST flags.
        /// </summary>
        public decimal TotalBaseIcmsSt(bool somaFrete, bool somaIpi, bool somaDespesasAcessorias)
        {
            // Gives the same sum as the ICMS base; only the flags passed in differ, and they come
            // from the class's ST flags.
            return TotalBaseIcms(somaFrete, somaIpi, somaDespesasAcessorias);
        }

        public decimal TotalBaseIpi(bool somaFrete)
        {
            // Freight is the only addition, so IPI and accessory expenses never enter this base.
            return Valor_Total + (somaFrete ? Valor_Frete : decimal.Zero);
        }

        public decimal TotalBasePisCofins(bool deduzirIcms)
        {
            // Subtracts whatever Valor_ICMS holds at call time: 1000 − 180 = 820 after ICMS, but
            // the full 1000 if ICMS has not run.
            return Valor_Total - (deduzirIcms ? Valor_ICMS : decimal.Zero);
        }

        public decimal TotalBaseImposto
        {
            // The bare item total, without freight or expenses.
            get { return Valor_Total; }
        }
    }
}
