/*
 * Sets the line's AdRemIcmsMonofasicoRetido from the tax class. The value is copied only when the
 * operation calculates ICMS, the class value is above zero, and the ICMS CST is in the monofásico
 * retained list; otherwise it stays zero.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class IcmsMonofasicoRetidoAnteriormente : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // The reset comes before the checks, so every early return leaves zero instead of an
            // earlier value.
            movimentoProduto.AdRemIcmsMonofasicoRetido = 0.0M;

            if (classeImpostoOperacao.Operacao.CalculaICMS == false)
                return;

            if (classeImpostoOperacao.AdRemIcmsMonofasicoRetido.isGreaterThanZero() == false)
                return;

            if (ClasseImpostoOperacaoDFe.cstMonofasicoRetidoAnteriormenteCalculaImposto().Contains(classeImpostoOperacao.IcmsCst) == false)
                return;

            movimentoProduto.AdRemIcmsMonofasicoRetido = classeImpostoOperacao.AdRemIcmsMonofasicoRetido;
        }
    }
}
