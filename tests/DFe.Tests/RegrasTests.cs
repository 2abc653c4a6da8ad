/*
 * Each test builds an item through the shared helpers, runs one or more calculators on it and
 * compares the fields they leave behind. The zero cases check bases as well as values. The last
 * test runs the same calculators twice on one item to show that the second run replaces every
 * figure from the first.
 */
using DFe.Entity.ImpostoDFe;
using Xunit;
using static DFe.Tests.Itens;

namespace DFe.Tests
{
    /// <summary>
    /// Rules the taxes share: rounding, the operation switches, the CST lists and recalculation.
    /// </summary>
    public class RegrasTests
    {
        [Fact]
        public void pisArredondaMeioCentavoParaCimaECofinsPelaRegraAbnt()
        {
            // At 1%, 12.50 lands exactly on 0.125, halfway between two cents, so the two rounding
            // modes give different cents.
            var movimento = novoItem(12.50M);
            var classe = novaClasse("00");
            classe.PisCofinsTipo = "01";
            classe.PisPerc = classe.CofinsPerc = 1;

            new Pis().calcular(movimento, classe);
            new Cofins().calcular(movimento, classe);

            // 0.125: Padrao goes away from zero, Abnt to the even cent.
            Assert.Equal(0.13M, movimento.Valor_PIS);
            Assert.Equal(0.12M, movimento.Valor_COFINS);
        }

        [Fact]
        public void chaveDaOperacaoDesligadaDeixaOsValoresEmZero()
        {
            var movimento = novoItem(1000);
            movimento.Produto__Tipo = "R";
            var classe = novaClasse("00");
            // With all five switches off no tax is written: Valor_Final keeps the 1000 the helper
            // set, since no IPI is added, and Base_ICMS stays 0 rather than taking the total.
            classe.Operacao.CalculaICMS = classe.Operacao.CalculaIPI = classe.Operacao.CalculaPIS =
                classe.Operacao.CalculaCOFINS = classe.Operacao.CalculaISS = false;
            classe.IcmsPerc = 18;
            classe.FcpPerc = 2;
            classe.IpiCst = "50";
            classe.IpiPerc = 10;
            classe.PisCofinsTipo = "01";
            classe.PisPerc = classe.CofinsPerc = 1;
            classe.IssCst = 1;
            classe.IssAliquota = 5;

            new Ipi().calcular(movimento, classe);
            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);
            new Pis().calcular(movimento, classe);
            new Cofins().calcular(movimento, classe);
            new Iss().calcular(movimento, classe);

            Assert.Equal(0M, movimento.Valor_IPI);
            Assert.Equal(1000M, movimento.Valor_Final);
            Assert.Equal(0M, movimento.Base_ICMS);
            Assert.Equal(0M, movimento.Valor_ICMS);
            Assert.Equal(0M, movimento.vFCP);
            Assert.Equal(0M, movimento.Valor_PIS);
            Assert.Equal(0M, movimento.Valor_COFINS);
            Assert.Equal(0M, movimento.IssValor);
        }

        [Fact]
        public void cstForaDaListaDeixaOsValoresEmZero()
        {
            var movimento = novoItem(1000);
            // ICMS CST 41, IPI CST 53 and PIS/COFINS type 07 each fall outside their calculator's
            // list; the ICMS credit also stays 0 although the class sets 3%.
            var classe = novaClasse("41");
            classe.IcmsPerc = 18;
            classe.PercCredIcms = 3;
            classe.IpiCst = "53";
            classe.IpiPerc = 10;
            classe.PisCofinsTipo = "07";
            classe.PisPerc = classe.PisPercSt = 1;

            new Ipi().calcular(movimento, classe);
            new Icms(false).calcular(movimento, classe);
            new CreditoIcms(0).calcular(movimento, classe);
            new Pis().calcular(movimento, classe);
            new PisSt().calcular(movimento, classe);

            Assert.Equal(0M, movimento.Valor_IPI);
            Assert.Equal(0M, movimento.Base_ICMS);
            Assert.Equal(0M, movimento.Valor_ICMS);
            Assert.Equal(0M, movimento.Valor_Cred_ICMS);
            // Pis still fills its base with the 1000 total even though the value stays zero.
            Assert.Equal(1000M, movimento.Base_PIS);
            Assert.Equal(0M, movimento.Valor_PIS);
            Assert.Equal(0M, movimento.ValorPisSt);
        }

        [Fact]
        public void itemCalculadoDeNovoComOutroCstNaoGuardaValoresAntigos()
        {
            var movimento = novoItem(1000);
            var classe = novaClasse("10");
            classe.IcmsPerc = classe.IcmsPercSt = 18;
            classe.TipoBcSt = 4;
            classe.IcmsBcstMva = 50;
            classe.FcpPerc = classe.FcpPercSt = 2;
            // CST 10 with a 50% MVA: own ICMS is 1000 × 18% = 180, the ST base 1000 × 1.5 = 1500,
            // and ST tax 1500 × 18% = 270, less the 180, gives 90.00; FCP is 1000 × 2% = 20.00.
            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);
            Assert.Equal(90.00M, movimento.Valor_ICMS_ST);
            Assert.Equal(20.00M, movimento.vFCP);

            // Only the CST changes, on the same item and class; the second run must zero every
            // base and value from the first, including the ST and FCP ST figures, which come out
            // zero under CST 41.
            classe.IcmsCst = "41";
            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal("41", movimento.ICMS_CST);
            Assert.Equal(0M, movimento.Base_ICMS);
            Assert.Equal(0M, movimento.Valor_ICMS);
            Assert.Equal(0M, movimento.Base_ICMS_ST);
            Assert.Equal(0M, movimento.Valor_ICMS_ST);
            Assert.Equal(0M, movimento.vFCP);
            Assert.Equal(0M, movimento.vFCPST);
        }
    }
}
