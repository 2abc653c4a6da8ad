/*
 * Checks what the ICMS part writes into an item for each group of CSTs: plain ICMS with its base
 * modes, deferral, relief, ST, previously withheld ST, effective ICMS, monofasic values and
 * presumed credit. Each test builds a fresh item and class through the Itens helpers. It then runs
 * Icms alone or followed by FundoCombatePobreza and compares the stored results with hand-worked
 * figures.
 */
using System;
using DFe.Entity.ImpostoDFe;
using Xunit;
using static DFe.Tests.Itens;

namespace DFe.Tests
{
    public class IcmsTests
    {
        [Fact]
        public void icmsSomaFreteEDespesasNaBasePelasFlagsDaClasse()
        {
            // IPI of 50 is set, but BcIcmsSomaIpi stays off, so the base is 1000 + 100 + 30 = 1130
            // and 18 % of it is 203.40.
            var movimento = novoItem(1000);
            movimento.Valor_Frete = 100;
            movimento.Valor_IPI = 50;
            movimento.Valor_Despesas_Acessorias = 30;
            var classe = novaClasse("00");
            classe.Cfop__Codigo = "5102";
            classe.IcmsPerc = 18;
            classe.BcIcmsSomaFrete = classe.BcIcmsSomaDespesasAcessorias = true;

            new Icms(false).calcular(movimento, classe);

            Assert.Equal(1130.00M, movimento.Base_ICMS);
            Assert.Equal(203.40M, movimento.Valor_ICMS);
            Assert.Equal(18M, movimento.ICMS_Perc);
            Assert.Equal(3, movimento.modBC);
            // The CFOP and CST are copied from the class into the item.
            Assert.Equal("5102", movimento.CFOP);
            Assert.Equal("00", movimento.ICMS_CST);
            Assert.Equal("", movimento.CSOSN);
        }

        /// <summary>
        /// The last row shows the reduction ignoring the MVA: 100 less 10 % is 90.00, and 18 % of
        /// that is 16.20. In every row pRedBC echoes the class reduction, zero included.
        /// </summary>
        [Theory]
        [InlineData(true, 3, 0, 0, 121.95, 21.95)]   // por dentro: 100 / 0.82
        [InlineData(false, 0, 40, 0, 140.00, 25.20)] // MVA
        [InlineData(false, 1, 12.5, 0, 125.00, 22.50)] // pauta: 10 × 12.50
        [InlineData(false, 0, 40, 10, 90.00, 16.20)] // the reduction starts again from the total
        public void icmsEscolheABasePelaModalidade(bool integraBc, int tipoBc, double mva, double redBc, double baseIcms, double valorIcms)
        {
            var movimento = novoItem(100, 10);
            var classe = novaClasse("00");
            classe.IcmsPerc = 18;
            classe.ImpostoIntegraBc = integraBc;
            classe.TipoBC = tipoBc;
            classe.IcmsBcMva = (decimal)mva;
            classe.IcmsPercRedBc = (decimal)redBc;

            new Icms(false).calcular(movimento, classe);

            Assert.Equal((decimal)baseIcms, movimento.Base_ICMS);
            Assert.Equal((decimal)valorIcms, movimento.Valor_ICMS);
            Assert.Equal((decimal)redBc, movimento.pRedBC);
        }

        [Fact]
        public void icmsDiferidoSeparaAParteDevidaEADiferida()
        {
            // 18 % of 1000 is 180.00. Its 33.33 % share, 59.994, rounds to 59.99 deferred and
            // leaves 120.01 due. FCP at 2 % is 20.00, of which 25 % (5.00) is deferred.
            var movimento = novoItem(1000);
            var classe = novaClasse("51");
            classe.IcmsPerc = 18;
            classe.IcmsPercDiferido = 33.33M;
            classe.CodigoBenefRbc = "SP000001";
            classe.FcpPerc = 2;
            classe.FcpDiferimentoPerc = 25;

            new Icms(false).calcular(movimento, classe);
            new FundoCombatePobreza().calcular(movimento, classe);

            Assert.Equal(120.01M, movimento.Valor_ICMS);
            Assert.Equal(59.99M, movimento.vICMSDif);
            Assert.Equal(180.00M, movimento.vICMSOp);
            Assert.Equal(33.33M, movimento.pDif);
            Assert.Equal("SP000001", movimento.CodigoBenefRbc);
            Assert.Equal(20.00M, movimento.vFCP);
            Assert.Equal(5.00M, movimento.ValorFcpDif);
            Assert.Equal(15.00M, movimento.ValorFcpEfet);
        }

        [Theory]
        [InlineData("20", 18, 20, 22.22)]  // 1000 × (1 − 0.1 × 0.8) / 0.9 − 1000
        [InlineData("40", 0, 0, 111.11)]   // 1000 / 0.9 × 0.1
        public void icmsDesoneradoComESemReducao(string cst, double icmsPerc, double redBc, double valorDesonerado)
        {
            // In both rows the motive is copied to motDesICMS. CST 40 gets 111.11 with no ICMS
            // rate or reduction set.
            var movimento = novoItem(1000);
            var classe = novaClasse(cst);
            classe.IcmsPerc = (decimal)icmsPerc;
            classe.IcmsPercRedBc = (decimal)redBc;
            classe.IcmsPercDeson = 10;
            classe.MotivoDesonerado = 9;

            new Icms(false).calcular(movimento, classe);

            Assert.Equal((decimal)valorDesonerado, movimento.vICMSDeson);
            Assert.Equal(9, movimento.motDesICMS);
        }

        [Fact]
        public void icmsStDesoneradoPelaBaseStReduzida()
        {
            var movimento = novoItem(100);
            var classe = novaClasse("30");
            classe.IcmsPercSt = 18;
            classe.IcmsPercRedBcSt = 10;
            classe.IcmsStPercDesonerado = 18;
            classe.InformarIcmsStDesonerado = true;
            classe.MotivoIcmsStDesonerado = 7;

            // Traced: 0.18 × 0.9 = 0.162, then 1 − 0.162 = 0.838, then 0.838 / 0.82 = 1.02195, so
            // 102.195 − 100 = 2.195, which rounds to 2.20.
            new Icms(false).calcular(movimento, classe);

            // 100 × (1 − 0.18 × 0.9) / 0.82 − 100
            Assert.Equal(2.20M, movimento.ValorIcmsStDesonerado);
            // The ST relief motive and the InformarIcmsStDesonerado flag are copied from the class
            // into the item.
            Assert.Equal(7, movimento.MotDesIcmsSt);
            Assert.True(movimento.InformarIcmsStDesonerado);
        }

        /// <summary>
        /// In row one, 100 with MVA 50 gives an ST base of 150.00 and ST of 27.00, less the own
        /// ICMS of 12.00 on 100. Row two first cuts the ST base by 10 % to 135.00. In row three the
        /// 20 % own rate exceeds the ST 18 %, and 0 is expected.
        /// </summary>
        [Theory]
        [InlineData(50, 0, 12, 150.00, 15.00)]  // 27.00 − 12.00
        [InlineData(50, 10, 12, 135.00, 12.30)] // 24.30 − 12.00
        [InlineData(0, 0, 20, 100.00, 0)]       // 18.00 − 20.00, never negative
        public void icmsStDescontaOIcmsProprio(double mva, double redBcSt, double icmsPerc, double baseSt, double valorSt)
        {
            var movimento = novoItem(100);
            var classe = novaClasse("10");
            classe.IcmsPerc = (decimal)icmsPerc;
            classe.IcmsPercSt = 18;
            classe.TipoBcSt = 4;
            classe.IcmsBcstMva = (decimal)mva;
            classe.IcmsPercRedBcSt = (decimal)redBcSt;

            new Icms(false).calcular(movimento, classe);

            Assert.Equal((decimal)baseSt, movimento.Base_ICMS_ST);
            Assert.Equal((decimal)valorSt, movimento.Valor_ICMS_ST);
            // TipoBcSt and IcmsPercSt are copied to modBCST and ICMS_Perc_ST.
            Assert.Equal(4, movimento.modBCST);
            Assert.Equal(18M, movimento.ICMS_Perc_ST);
        }

        [Fact]
        public void icmsStRetidoAnteriormentePelasAliquotasDaClasse()
        {
            // With no last purchase loaded, the class values apply. 100 with the adjusted MVA
            // gives 130.45, and 12 % of that is 15.65; the destination part takes 18 % of the
            // plain 100.
            var movimento = novoItem(100);
            var classe = novaClasse("60");
            classe.IcmsBcstMva = 40;
            classe.IcmsPercStRet = 12;
            classe.IcmsPercStRetUfDest = 18;

            new Icms(false).calcular(movimento, classe);

            // MVA adjusted to (1.4 × 0.82 / 0.88 − 1) × 100 = 30.4545...
            Assert.Equal(130.45M, movimento.Base_ICMS_ST_Ret);
            Assert.Equal(12M, movimento.ICMS_Perc_ST_Ret);
            Assert.Equal(15.65M, movimento.Valor_ICMS_ST_Ret);
            // The destination ST base is the item total, not the MVA base.
            Assert.Equal(100.00M, movimento.Base_ICMS_ST_Ret_UF_Dest);
            Assert.Equal(18M, movimento.ICMS_Perc_ST_Ret_UF_Dest);
            Assert.Equal(18.00M, movimento.Valor_ICMS_ST_Ret_UF_Dest);
        }

        [Fact]
        public void icmsStRetidoAnteriormentePelaUltimaCompraVezesQuantidade()
        {
            // A loaded last purchase replaces the class: its 18 % wins over IcmsPercStRet 12. Each
            // per-unit amount is multiplied by 3: 10.50 gives 31.50, 1.20 gives 3.60, and 1.89
            // gives 5.67.
            var movimento = novoItem(100, 3);
            movimento.DadoUltimaCompra.Ide = Guid.NewGuid();
            movimento.DadoUltimaCompra.BaseStRetido = 10.5M;
            movimento.DadoUltimaCompra.PercentualIcmsSt = 18;
            movimento.DadoUltimaCompra.ValorIcmsSubstituto = 1.2M;
            movimento.DadoUltimaCompra.ValorIcmsStRetido = 1.89M;
            var classe = novaClasse("60");
            classe.IcmsPercStRet = 12;
            classe.IcmsPercStRetUfDest = 18;

            new Icms(false).calcular(movimento, classe);

            Assert.Equal(31.50M, movimento.Base_ICMS_ST_Ret);
            Assert.Equal(18M, movimento.ICMS_Perc_ST_Ret);
            Assert.Equal(3.60M, movimento.ValorIcmsSubstituto);
            Assert.Equal(5.67M, movimento.Valor_ICMS_ST_Ret);
        }

        [Fact]
        public void icmsEfetivoSobreBaseReduzidaComFcpPorCima()
        {
            // 1000 less the 20 % reduction gives 800.00. 10 % of that alone would be 80.00, but
            // with FcpPerc 2 the test expects 81.60.
            var movimento = novoItem(1000);
            var classe = novaClasse("60");
            classe.IcmsEfetivoPerc = 10;
            classe.IcmsEfetivoRedBc = 20;
            classe.FcpPerc = 2;

            new Icms(false).calcular(movimento, classe);

            Assert.Equal(800.00M, movimento.IcmsEfetivoBc);
            Assert.Equal(20M, movimento.IcmsEfetivoPercRedBc);
            Assert.Equal(10M, movimento.IcmsEfetivoPerc);
            Assert.Equal(81.60M, movimento.IcmsEfetivoValor);
        }

        [Fact]
        public void icmsMonofasicoPorCst()
        {
            var movimento = novoItem(1000);
            var classe = novaClasse("02");
            classe.AdRemIcmsMonofasico = 1.2M;
            classe.PercentualDestinoAdRemIcmsMonofasicoRetencao = 50;
            classe.AdRemIcmsMonofasicoReducao = 10;
            classe.PercentualDiferimentoMonofasico = 30;
            classe.AdRemIcmsMonofasicoRetido = 0.9M;

            new Icms(false).calcular(movimento, classe);
            // Under 02, the ad rem rate, retention share and reduction are copied, while the
            // deferral and withheld rate stay 0.
            Assert.Equal(1.2M, movimento.AdRemIcmsMonofasico);
            Assert.Equal(50M, movimento.PercentualDestinoAdRemIcmsMonofasicoRetencao);
            Assert.Equal(10M, movimento.AdRemIcmsMonofasicoReducao);
            Assert.Equal(0M, movimento.PercentualDiferimentoMonofasico);
            Assert.Equal(0M, movimento.AdRemIcmsMonofasicoRetido);

            // The same item is recalculated under three CSTs, so each run must also clear the
            // fields the new code does not use. After 53 the reduction is back to 0, and after 61
            // the ad rem rate and deferral are too.
            classe.IcmsCst = "53";
            new Icms(false).calcular(movimento, classe);
            Assert.Equal(30M, movimento.PercentualDiferimentoMonofasico);
            Assert.Equal(1.2M, movimento.AdRemIcmsMonofasico);
            Assert.Equal(0M, movimento.AdRemIcmsMonofasicoReducao);

            classe.IcmsCst = "61";
            new Icms(false).calcular(movimento, classe);
            Assert.Equal(0.9M, movimento.AdRemIcmsMonofasicoRetido);
            Assert.Equal(0M, movimento.AdRemIcmsMonofasico);
            Assert.Equal(0M, movimento.PercentualDiferimentoMonofasico);
        }

        [Theory]
        [InlineData(0, 90.00)]  // 1000 × 18 % = 180.00, half of it
        [InlineData(20, 72.00)] // 800 × 18 % = 144.00, half of it
        public void creditoPresumidoSobreOIcmsDaBase(double redBc, double credito)
        {
            // The benefit code and rate are copied to the item unchanged, and the credit follows
            // IcmsPercRedBc rather than the full total.
            var movimento = novoItem(1000);
            var classe = novaClasse("00");
            classe.IcmsPerc = 18;
            classe.IcmsPercRedBc = (decimal)redBc;
            classe.CreditoPresumidoPerc = 50;
            classe.CreditoPresumidoCodigoBenef = "RS051234";

            new Icms(false).calcular(movimento, classe);

            Assert.Equal((decimal)credito, movimento.CreditoPresumidoValor);
            Assert.Equal(50M, movimento.CreditoPresumidoPerc);
            Assert.Equal("RS051234", movimento.CreditoPresumidoCodigoBenef);
        }
    }
}
