/*
 * Holds the tax class of an item's operation as plain settable values, plus static lists of CSTs
 * and CSOSNs and three predicates that decide which calculations apply. Every string starts empty,
 * and Operacao starts as a fresh switch set with all switches off, so a new instance asks for
 * nothing until switches and codes are set. Each list method builds a new list on every call, so a
 * caller that changes one list cannot affect the next.
 */
using System.Collections.Generic;

namespace DFe.Entity
{
    /// <summary>
    /// The tax class of an item's operation: its CSTs, rates, base flags and switches.
    /// </summary>
    public class ClasseImpostoOperacaoDFe
    {
        /// <summary>
        /// IcmsTests expects the ICMS part to copy this code into the item's CFOP.
        /// </summary>
        public string Cfop__Codigo { get; set; }

        public string CodEnq { get; set; }

        public string CodigoBenefRbc { get; set; }

        public string CreditoPresumidoCodigoBenef { get; set; }

        public string DctfNatRecCofins { get; set; }

        public string DctfNatRecPIS { get; set; }

        public string IcmsCst { get; set; }

        public string IpiCst { get; set; }

        public string IssCodigoDeducao { get; set; }

        public string IssProcessoSuspensao { get; set; }

        public string PisCofinsTipo { get; set; }

        public int IssCst { get; set; }

        public int IssExigibilidade { get; set; }

        public int MotivoDesonerado { get; set; }

        public int MotivoIcmsStDesonerado { get; set; }

        /// <summary>
        /// In the tests 0 builds the base from the MVA, 1 from IcmsBcMva times the quantity (10 ×
        /// 12.50 = 125.00), and 3 from the operation value.
        /// </summary>
        public int TipoBC { get; set; }

        public int TipoBcSt { get; set; }

        public bool BcIcmsSomaDespesasAcessorias { get; set; }

        public bool BcIcmsSomaFrete { get; set; }

        public bool BcIcmsSomaIpi { get; set; }

        public bool BcIcmsStSomaDespesasAcessorias { get; set; }

        public bool BcIcmsStSomaFrete { get; set; }

        public bool BcIcmsStSomaIpi { get; set; }

        public bool BcIpiSomaFrete { get; set; }

        public bool CalculoAutomaticoIssPerc { get; set; }

        public bool DeduzirIcmsCofins { get; set; }

        public bool DeduzirIcmsPis { get; set; }

        public bool DiminuirIcmsDesonerado { get; set; }

        /// <summary>
        /// When set, the FCP ST base is only the part of the ST base above the ICMS base: 1500 −
        /// 1000 = 500.
        /// </summary>
        public bool FcpStCalculoDifBase { get; set; }

        public bool IcmsStSomaTotal { get; set; }

        /// <summary>
        /// Grosses the base up so that the ICMS sits inside it: 100 at 18 % becomes 100 / 0.82 =
        /// 121.95 in IcmsTests.
        /// </summary>
        public bool ImpostoIntegraBc { get; set; }

        public bool InformarIcmsStDesonerado { get; set; }

        public bool IssRetido { get; set; }

        public bool SomaCofinsSt { get; set; }

        public bool SomaPisSt { get; set; }

        public OperacaoDFe Operacao { get; set; }

        public decimal AdRemIcmsMonofasico { get; set; }

        public decimal AdRemIcmsMonofasicoReducao { get; set; }

        public decimal AdRemIcmsMonofasicoRetido { get; set; }

        public decimal AliquotaIssPercAutomatico { get; set; }

        public decimal CofinsPerc { get; set; }

        public decimal CofinsPercSt { get; set; }

        public decimal CreditoPresumidoPerc { get; set; }

        /// <summary>
        /// The deferred share of the FCP: 20.00 at 25 % splits into 5.00 deferred and 15.00
        /// effective.
        /// </summary>
        public decimal FcpDiferimentoPerc { get; set; }

        public decimal FcpPerc { get; set; }

        public decimal FcpPercSt { get; set; }

        public decimal FcpPercStRet { get; set; }

        public decimal IcmsBcMva { get; set; }

        public decimal IcmsBcstMva { get; set; }

        public decimal IcmsEfetivoPerc { get; set; }

        public decimal IcmsEfetivoRedBc { get; set; }

        public decimal IcmsPerc { get; set; }

        public decimal IcmsPercDeson { get; set; }

        /// <summary>
        /// The deferred share of the operation's ICMS: 180.00 at 33.33 % defers 59.99 and leaves
        /// 120.01 due.
        /// </summary>
        public decimal IcmsPercDiferido { get; set; }

        /// <summary>
        /// The tests expect the reduction to apply to the item total even when an MVA is set. So
        /// 100 with MVA 40 and a 10 % reduction gives a base of 90.00, not 126.00.
        /// </summary>
        public decimal IcmsPercRedBc { get; set; }

        public decimal IcmsPercRedBcSt { get; set; }

        public decimal IcmsPercSt { get; set; }

        public decimal IcmsPercStRet { get; set; }

        public decimal IcmsPercStRetUfDest { get; set; }

        public decimal IcmsStPercDesonerado { get; set; }

        public decimal IpiPerc { get; set; }

        public decimal IssAliquota { get; set; }

        public decimal IssCofins { get; set; }

        public decimal IssCpp { get; set; }

        public decimal IssCsll { get; set; }

        public decimal IssDeducao { get; set; }

        public decimal IssInss { get; set; }

        public decimal IssIr { get; set; }

        public decimal IssOutras { get; set; }

        public decimal IssPis { get; set; }

        public decimal PercCredIcms { get; set; }

        public decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }

        public decimal PercentualDiferimentoMonofasico { get; set; }

        public decimal PisPerc { get; set; }

        public decimal PisPercSt { get; set; }

        public ClasseImpostoOperacaoDFe()
        {
            // Strings start empty rather than null, so the equality checks in the predicates and
            // List.Contains in isCalcularIpi work on a fresh instance.
            Cfop__Codigo = CodEnq = CodigoBenefRbc = CreditoPresumidoCodigoBenef = DctfNatRecCofins = DctfNatRecPIS =
                IcmsCst = IpiCst = IssCodigoDeducao = IssProcessoSuspensao = PisCofinsTipo = string.Empty;
            Operacao = new OperacaoDFe();
        }

        // CST lists, as in the fiscal document: two digits for the CST, three for the Simples
        // Nacional CSOSN.
        public static List<string> cstIcmsNormalCalculaImposto()
        {
            return new List<string> { "00", "10", "20", "51", "70", "90", "900" };
        }

        public static List<string> cstIcmsStCalculaImposto()
        {
            return new List<string> { "10", "30", "70", "90", "201", "202", "203", "900" };
        }

        public static List<string> cstIcmsDesoneradoCalculaImposto()
        {
            return new List<string> { "20", "30", "40", "41", "50", "70", "90" };
        }

        public static List<string> cstIcmsDiferidoCalculaImposto()
        {
            return new List<string> { "51" };
        }

        public static List<string> cstIcmsStRetidoAnteriormenteCalculaImposto()
        {
            // Holds the same codes as the efetivo list. In IcmsTests a CST 60 item gets both
            // withheld ST values and effective ICMS values.
            return new List<string> { "60", "500" };
        }

        public static List<string> cstIcmsEfetivoCalculaImposto()
        {
            return new List<string> { "60", "500" };
        }

        public static List<string> cstMonofasicoCalculaImposto()
        {
            // The monofasic lists split by CST. In IcmsTests, an item recalculated under 02, 53
            // and 61 keeps only the fields of the current code and zeroes the others.
            return new List<string> { "02", "15" };
        }

        public static List<string> cstMonofasicoDiferidoCalculaImposto()
        {
            return new List<string> { "53" };
        }

        public static List<string> cstMonofasicoRetidoAnteriormenteCalculaImposto()
        {
            return new List<string> { "61" };
        }

        public static List<string> cstCreditoIcmsCalculaImposto()
        {
            return new List<string> { "101", "201", "900" };
        }

        public static List<string> cstFundoCombatePobrezaCalculaImposto()
        {
            // Unlike the normal ICMS list, this one lacks "900", so a CSOSN 900 item gets an ICMS
            // base but no FCP.
            return new List<string> { "00", "10", "20", "51", "70", "90" };
        }

        // FCP ST and FCP ST withheld both check this list.
        public static List<string> cstFundoCombatePobrezaStCalculaImposto()
        {
            return new List<string> { "00", "10", "20", "30", "51", "60", "70", "90", "201", "202", "203", "500", "900" };
        }

        public bool isPisCofinsCstTributavel()
        {
            // Only tipo "01" or "02" counts as taxable, and the empty default gives false.
            return PisCofinsTipo == "01" || PisCofinsTipo == "02";
        }

        public bool isPisCofinsCstSt()
        {
            return PisCofinsTipo == "05";
        }

        public bool isCalcularIpi()
        {
            // Both the IPI switch and a listed CST are needed, and an empty IpiCst never matches.
            return Operacao.CalculaIPI && new List<string> { "00", "49", "50", "99" }.Contains(IpiCst);
        }
    }
}
