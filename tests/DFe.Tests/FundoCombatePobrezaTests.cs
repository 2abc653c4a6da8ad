/*
 * Checks the FCP results written into an item, always running Icms first because the FCP figures
 * follow its bases and CST. Each case builds an item and class through the Itens helpers and
 * asserts base, rate and value.
 */
using System;
using DFe.Entity.ImpostoDFe;
using Xunit;
using static DFe.Tests.Itens;

namespace DFe.Tests
{
    public class FundoCombatePobrezaTests
    {
        /// <summary>
        /// MVA 50 lifts the 1000 ST base to 1500, and 2 % of that gives 30.00. With difBase set,
        /// the 500 left after subtracting the ICMS base gives 10.00.
        /// </summary>
        [Theory]
        [InlineData(false, 1500.00, 30.00)]
        [InlineData(true, 500.00, 10.00)] // only the ST base above the ICMS base
        public void fcpStSobreABaseSt(bool difBase, double baseFcpSt, double valorFcpSt)
        {
            var movimento = novoItem(1000);
            var classe = novaClasse("10");
            classe.IcmsPerc = classe.IcmsPercSt = 18;
            classe.TipoBcSt = 4;
            classe.IcmsBcstMva = 50;
            classe.FcpPercSt = 2;
            classe.FcpStCalculoDifBase = difBase;

            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal((decimal)baseFcpSt, movimento.vBCFCPST);
            Assert.Equal(2M, movimento.pFCPST);
            Assert.Equal((decimal)valorFcpSt, movimento.vFCPST);
        }

        [Fact]
        public void fcpNormalSoParaCodigoDaListaNormal()
        {
            // "900" is in the normal ICMS list but not in the FCP list, so the ICMS base is filled
            // and the FCP stays at zero.
            var movimento = novoItem(1000);
            var classe = novaClasse("900");
            classe.IcmsPerc = 18;
            classe.FcpPerc = 2;

            new Icms(true).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal(1000.00M, movimento.Base_ICMS);
            Assert.Equal(0M, movimento.vBCFCP);
            Assert.Equal(0M, movimento.vFCP);
        }

        [Fact]
        public void fcpStQueArredondaAZeroSobeA1Centavo()
        {
            // 0.10 × 2 % = 0.002 would round to 0.00, but the expected value is one cent.
            var movimento = novoItem(0.10M);
            var classe = novaClasse("10");
            classe.IcmsPercSt = 18;
            classe.TipoBcSt = 4;
            classe.FcpPercSt = 2;

            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal(0.10M, movimento.vBCFCPST);
            Assert.Equal(0.01M, movimento.vFCPST);
        }

        [Fact]
        public void fcpStRetidoPelaAliquotaDaClasse()
        {
            // With no last purchase loaded, the class rate applies to the item total: 1000 × 2 % =
            // 20.00.
            var movimento = novoItem(1000);
            var classe = novaClasse("60");
            classe.FcpPercStRet = 2;

            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal(1000.00M, movimento.vBCFCPSTRet);
            Assert.Equal(2M, movimento.pFCPSTRet);
            Assert.Equal(20.00M, movimento.vFCPSTRet);
        }

        [Fact]
        public void fcpStRetidoPelaUltimaCompraVezesQuantidade()
        {
            var movimento = novoItem(100, 3);
            // A non-empty Ide marks the last purchase as loaded. Its per-unit base of 10 and value
            // of 0.20, times quantity 3, give 30.00 and 0.60.
            movimento.DadoUltimaCompra.Ide = Guid.NewGuid();
            movimento.DadoUltimaCompra.BaseFcpStRetido = 10;
            movimento.DadoUltimaCompra.PercentualFcpStRetido = 2;
            movimento.DadoUltimaCompra.ValorFcpStRetido = 0.2M;
            var classe = novaClasse("500");

            new Icms(true).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal(30.00M, movimento.vBCFCPSTRet);
            Assert.Equal(2M, movimento.pFCPSTRet);
            Assert.Equal(0.60M, movimento.vFCPSTRet);
        }
    }
}
