/*
 * Runs each tax calculator's calcular on an item from novoItem and a class from novaClasse, with
 * every operation switch on, and checks the fields written back on the item. Where one tax reads
 * another's result, the calculators run in sequence on the same item: Ipi before Icms, whose base
 * can add the IPI value, and Icms before Pis and Cofins, whose bases can deduct the ICMS value.
 * Expected figures are worked from an item total of 1000.
 */
using DFe.Entity.ImpostoDFe;
using Xunit;
using static DFe.Tests.Itens;

namespace DFe.Tests
{
    public class ImpostosTests
    {
        [Fact]
        public void creditoIcmsDoSimplesNacional()
        {
            var movimento = novoItem(1000);
            var classe = novaClasse("101");
            classe.PercCredIcms = 3;

            // Icms(true) puts the class code into CSOSN and leaves ICMS_CST empty, as asserted
            // below; the rate passed to CreditoIcms, 2.5, wins over the class's 3, so 1000 × 2.5%
            // = 25.00.
            new Icms(true).calcular(movimento, classe);
            new CreditoIcms(2.5M).calcular(movimento, classe);

            Assert.Equal("101", movimento.CSOSN);
            Assert.Equal("", movimento.ICMS_CST);
            Assert.Equal(2.5M, movimento.Perc_Cred_ICMS);
            Assert.Equal(25.00M, movimento.Valor_Cred_ICMS);
        }

        [Fact]
        public void creditoIcmsSemTaxaLeATaxaDaClasseDeCadaItem()
        {
            // One instance with rate 0 is reused for both items: each call takes the rate from the
            // class it is given, 1000 × 3% = 30.00 and 1000 × 1.25% = 12.50, so nothing from the
            // first call carries into the second.
            var creditoIcms = new CreditoIcms(0);
            var primeiro = novoItem(1000);
            var classe = novaClasse("101");
            classe.PercCredIcms = 3;
            creditoIcms.calcular(primeiro, classe);

            var segundo = novoItem(1000);
            classe = novaClasse("101");
            classe.PercCredIcms = 1.25M;
            creditoIcms.calcular(segundo, classe);

            Assert.Equal(30.00M, primeiro.Valor_Cred_ICMS);
            Assert.Equal(12.50M, segundo.Valor_Cred_ICMS);
        }

        [Fact]
        public void ipiSomaOFreteEEntraNoValorFinalENaBaseDoIcms()
        {
            var movimento = novoItem(1000);
            movimento.Valor_Frete = 100;
            var classe = novaClasse("00");
            classe.IpiCst = "50";
            classe.CodEnq = "999";
            classe.IpiPerc = 10;
            classe.BcIpiSomaFrete = true;
            classe.IcmsPerc = 18;
            classe.BcIcmsSomaIpi = true;

            // IPI base is total plus freight, 1000 + 100 = 1100, and 10% of it is 110; Valor_Final
            // grows by the IPI only, 1000 + 110 = 1110, and Icms, run after Ipi, builds its base
            // from that same 1000 + 110 because BcIcmsSomaIpi is set.
            new Ipi().calcular(movimento, classe);
            new Icms(false).calcular(movimento, classe);

            Assert.Equal(1100.00M, movimento.Base_IPI);
            Assert.Equal(10M, movimento.Perc_IPI);
            Assert.Equal(110.00M, movimento.Valor_IPI);
            Assert.Equal(1110.00M, movimento.Valor_Final);
            Assert.Equal("50", movimento.IPI_CST);
            Assert.Equal("999", movimento.CodEnqIPI);
            Assert.Equal(1110.00M, movimento.Base_ICMS);
        }

        [Fact]
        public void pisECofinsDeduzemOIcmsDaBase()
        {
            var movimento = novoItem(1000);
            var classe = novaClasse("00");
            classe.IcmsPerc = 18;
            classe.PisCofinsTipo = "01";
            classe.DctfNatRecPIS = "101";
            classe.DctfNatRecCofins = "201";
            classe.PisPerc = 1.65M;
            classe.CofinsPerc = 7.6M;
            classe.DeduzirIcmsPis = classe.DeduzirIcmsCofins = true;

            // ICMS at 18% is 180, so both bases are 1000 − 180 = 820; PIS is 820 × 1.65% = 13.53
            // and COFINS 820 × 7.6% = 62.32.
            new Icms(false).calcular(movimento, classe);
            new Pis().calcular(movimento, classe);
            new Cofins().calcular(movimento, classe);

            Assert.Equal(820.00M, movimento.Base_PIS);
            Assert.Equal(13.53M, movimento.Valor_PIS);
            Assert.Equal("01", movimento.PIS_CST);
            Assert.Equal("101", movimento.DctfNatRecPIS);
            Assert.Equal(820.00M, movimento.Base_COFINS);
            Assert.Equal(62.32M, movimento.Valor_COFINS);
            Assert.Equal("01", movimento.COFINS_CST);
            Assert.Equal("201", movimento.DctfNatRecCofins);
        }

        [Fact]
        public void pisStECofinsStComCst05()
        {
            var movimento = novoItem(1000);
            var classe = novaClasse("00");
            classe.PisCofinsTipo = "05";
            classe.DctfNatRecPIS = "101";
            classe.DctfNatRecCofins = "201";
            classe.PisPercSt = 1.65M;
            classe.CofinsPercSt = 7.6M;
            classe.SomaPisSt = classe.SomaCofinsSt = true;

            // Each St calculator writes only its own revenue nature code, so after PisSt the
            // COFINS code is still empty; the St bases are the full 1000, giving 16.50 and 76.00.
            new PisSt().calcular(movimento, classe);
            Assert.Equal("101", movimento.DctfNatRecPIS);
            Assert.Equal("", movimento.DctfNatRecCofins);

            new CofinsSt().calcular(movimento, classe);
            Assert.Equal(1000M, movimento.BasePisSt);
            Assert.Equal(1.65M, movimento.PisPercSt);
            Assert.Equal(16.50M, movimento.ValorPisSt);
            Assert.True(movimento.SomaPisSt);
            Assert.Equal(1000M, movimento.BaseCofinsSt);
            Assert.Equal(7.6M, movimento.CofinsPercSt);
            Assert.Equal(76.00M, movimento.ValorCofinsSt);
            Assert.True(movimento.SomaCofinsSt);
            Assert.Equal("05", movimento.COFINS_CST);
            Assert.Equal("201", movimento.DctfNatRecCofins);
        }

        [Fact]
        public void issDeServicoComRetencoes()
        {
            var movimento = novoItem(1000);
            movimento.Produto__Tipo = "R";
            var classe = novaClasse("00");
            classe.IssCst = 1;
            classe.IssExigibilidade = 1;
            classe.IssAliquota = 5;
            classe.IssRetido = true;
            classe.IssPis = 0.65M;
            classe.IssCofins = 3;
            classe.IssInss = 11;
            classe.IssIr = 1.5M;
            classe.IssCsll = 1;
            classe.IssCpp = 2;
            classe.IssOutras = 0.5M;

            // The tax and every retention are percentages of the 1000 total: 5% gives 50.00, INSS
            // at 11% gives 110.00, PIS at 0.65% gives 6.50, and so on.
            new Iss().calcular(movimento, classe);

            Assert.Equal(1, movimento.IssCst);
            Assert.Equal(5M, movimento.IssPerc);
            Assert.Equal(50.00M, movimento.IssValor);
            Assert.True(movimento.IssRetido);
            Assert.Equal(6.50M, movimento.IssPisValor);
            Assert.Equal(30.00M, movimento.IssCofinsValor);
            Assert.Equal(110.00M, movimento.IssInssValor);
            Assert.Equal(15.00M, movimento.IssIrValor);
            Assert.Equal(10.00M, movimento.IssCsllValor);
            Assert.Equal(20.00M, movimento.IssCppValor);
            Assert.Equal(5.00M, movimento.IssOutrasValor);

            // With the automatic rate on, 2% replaces IssAliquota on a second run over the same
            // item, 1000 × 2% = 20.00, overwriting the earlier 50.00.
            classe.CalculoAutomaticoIssPerc = true;
            classe.AliquotaIssPercAutomatico = 2;
            new Iss().calcular(movimento, classe);
            Assert.Equal(20.00M, movimento.IssValor);
        }

        [Fact]
        public void issNaoSeAplicaAProdutoQueNaoEServico()
        {
            var movimento = novoItem(1000);
            movimento.Produto__Tipo = "N";
            var classe = novaClasse("00");
            classe.IssCst = 1;
            classe.IssAliquota = 5;

            // With Produto__Tipo "N" the item gets no ISS: the CST and the value stay at zero
            // although the class sets both.
            new Iss().calcular(movimento, classe);

            Assert.Equal(0, movimento.IssCst);
            Assert.Equal(0M, movimento.IssValor);
        }
    }
}
