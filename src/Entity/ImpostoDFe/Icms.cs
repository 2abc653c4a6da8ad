/*
 * Runs the ICMS calculation of one product movement. It copies the CFOP and writes the item's CST
 * into CSOSN for Simples Nacional issuers, or into ICMS_CST otherwise. It then runs twelve ICMS
 * parts in a fixed order through one IcmsCalculadora. Order matters where a part reads fields an
 * earlier one wrote; for example, the deferred part reads and lowers Valor_ICMS.
 */
namespace DFe.Entity.ImpostoDFe
{
    public class Icms : Imposto
    {
        /// <summary>
        /// When true, the CST goes into CSOSN instead of ICMS_CST.
        /// </summary>
        private bool optanteSimples;

        public Icms(bool optanteSimples)
        {
            this.optanteSimples = optanteSimples;
        }

        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.CFOP = classeImpostoOperacaoItem.Cfop__Codigo;
            // Both codes are cleared, so only the one chosen below stays filled.
            movimentoProduto.CSOSN = movimentoProduto.ICMS_CST = string.Empty;

            if (optanteSimples)
                movimentoProduto.CSOSN = classeImpostoOperacaoItem.IcmsCst;
            else
                movimentoProduto.ICMS_CST = classeImpostoOperacaoItem.IcmsCst;

            var icmsCalc = new IcmsCalculadora(movimentoProduto, classeImpostoOperacaoItem);

            var normal = new IcmsNormal();
            var diferido = new IcmsDiferido();
            var desonerado = new IcmsDesonerado();
            var st = new IcmsSt();
            var stDesonerado = new IcmsStDesonerado();
            var stRetido = new IcmsStRetidoAnteriormente();
            var stRetidoUfDestino = new IcmsStRetidoAnteriormenteUfDestino();
            var efetivo = new IcmsEfetivo();
            var monofasico = new IcmsMonofasico();
            var monofasicoDiferido = new IcmsMonofasicoDiferido();
            var monofasicoRetidoAnteriormente = new IcmsMonofasicoRetidoAnteriormente();
            var creditoPresumido = new CreditoPresumido();

            icmsCalc.calcular(normal);
            icmsCalc.calcular(diferido);
            icmsCalc.calcular(desonerado);
            icmsCalc.calcular(st);
            icmsCalc.calcular(stDesonerado);
            icmsCalc.calcular(stRetido);
            icmsCalc.calcular(stRetidoUfDestino);
            icmsCalc.calcular(efetivo);
            icmsCalc.calcular(monofasico);
            // Runs after the single-phase part; both of them write AdRemIcmsMonofasico.
            icmsCalc.calcular(monofasicoDiferido);
            icmsCalc.calcular(monofasicoRetidoAnteriormente);
            icmsCalc.calcular(creditoPresumido);
        }
    }
}
