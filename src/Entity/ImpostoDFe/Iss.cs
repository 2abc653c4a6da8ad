/*
 * Fills ISS fields for service lines only. It returns early when the product type is not the
 * Servico description, when the operation does not calculate ISS, or when the copied IssCst is
 * zero. Then it copies the class data, picks the automatic or fixed rate and computes the ISS on
 * TotalBaseImposto. Only when IssRetido is set does it also compute the retained breakdown.
 */
using DFe.Util.Extensions;
using ProdutoEnumerators = DFe.Util.Enumerators.EstoqueEnumerators.ProdutoEnumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class Iss : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // The type is matched against the enum's description text, so renaming that
            // description changes which lines count as services.
            var isISS = movimentoProduto.Produto__Tipo.Equals(ProdutoEnumerators.TipoProduto.Servico.toStringDescription());

            // The ISS fields are never reset in this method, so any early return leaves whatever
            // the line already held.
            if (isISS == false)
                return;

            if (classeImpostoOperacaoItem.Operacao.CalculaISS == false)
                return;

            movimentoProduto.IssCst = classeImpostoOperacaoItem.IssCst;

            // IssCst is stored before this check, so a zero CST is still written to the line.
            if (movimentoProduto.IssCst.isNotZero() == false)
                return;

            movimentoProduto.IssExigibilidade = classeImpostoOperacaoItem.IssExigibilidade;
            movimentoProduto.IssProcessoSuspensao = classeImpostoOperacaoItem.IssProcessoSuspensao;
            movimentoProduto.IssCodigoDeducao = classeImpostoOperacaoItem.IssCodigoDeducao;
            movimentoProduto.IssDeducao = classeImpostoOperacaoItem.IssDeducao;
            // CalculoAutomaticoIssPerc chooses the source. For example, with it set the line takes
            // AliquotaIssPercAutomatico and IssAliquota is ignored.
            movimentoProduto.IssPerc = classeImpostoOperacaoItem.CalculoAutomaticoIssPerc
                                           ? classeImpostoOperacaoItem.AliquotaIssPercAutomatico
                                           : classeImpostoOperacaoItem.IssAliquota;

            movimentoProduto.IssValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(movimentoProduto.IssPerc);
            movimentoProduto.IssRetido = classeImpostoOperacaoItem.IssRetido;

            if (movimentoProduto.IssRetido == false)
                return;

            // Itens de IssRetido
            movimentoProduto.IssPisPerc = classeImpostoOperacaoItem.IssPis;
            movimentoProduto.IssCofinsPerc = classeImpostoOperacaoItem.IssCofins;
            movimentoProduto.IssInssPerc = classeImpostoOperacaoItem.IssInss;
            movimentoProduto.IssIrPerc = classeImpostoOperacaoItem.IssIr;
            movimentoProduto.IssCsllPerc = classeImpostoOperacaoItem.IssCsll;
            movimentoProduto.IssOutrasPerc = classeImpostoOperacaoItem.IssOutras;
            movimentoProduto.IssCppPerc = classeImpostoOperacaoItem.IssCpp;

            // Each retention uses the same TotalBaseImposto as the ISS itself. For example, a base
            // of 1000 at 0.65 gives 6.50 for PIS.
            movimentoProduto.IssPisValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssPis);
            movimentoProduto.IssCofinsValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssCofins);
            movimentoProduto.IssInssValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssInss);
            movimentoProduto.IssIrValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssIr);
            movimentoProduto.IssCsllValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssCsll);
            movimentoProduto.IssOutrasValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssOutras);
            movimentoProduto.IssCppValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssCpp);
        }
    }
}
