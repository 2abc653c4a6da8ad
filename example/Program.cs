/*
 * Runs the tax parts over one sample item in a fixed order and prints what they wrote back. Each
 * part reads the item and the tax class and stores its base, rate and value in the item, so a
 * later part can see an earlier part's results. The console lines only read the item.
 */
using System;
using DFe.Entity;
using DFe.Entity.ImpostoDFe;

namespace DFe.Example
{
    /// <summary>
    /// One item of 1000.00 with freight, deferred ICMS and FCP, IPI, PIS and COFINS, calculated
    /// in the order the taxes read each other's results.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Valor_Final is set equal to the total before any tax runs, and it is printed at the
            // end as the item holds it then.
            var movimento = new MovimentoProdutoDFe { Qtde = 10, Valor_Total = 1000, Valor_Final = 1000, Valor_Frete = 50 };

            var classe = new ClasseImpostoOperacaoDFe
            {
                Cfop__Codigo = "5101",
                IcmsCst = "51",
                IcmsPerc = 18,
                IcmsPercDiferido = 33.33M,
                BcIcmsSomaFrete = true,
                FcpPerc = 2,
                FcpDiferimentoPerc = 25,
                IpiCst = "50",
                IpiPerc = 5,
                PisCofinsTipo = "01",
                PisPerc = 1.65M,
                CofinsPerc = 7.6M,
                DeduzirIcmsPis = true,
                DeduzirIcmsCofins = true
            };
            // Only these four switches are set, and CalculaISS keeps its default false. IPI also
            // needs IpiCst in its list, and "50" is in it.
            classe.Operacao.CalculaICMS = classe.Operacao.CalculaIPI = classe.Operacao.CalculaPIS = classe.Operacao.CalculaCOFINS = true;

            // IPI comes before ICMS because the ICMS base can add Valor_IPI. ICMS comes before PIS
            // and COFINS because TotalBasePisCofins subtracts Valor_ICMS when asked to deduct it.
            Imposto[] impostos = { new Ipi(), new Icms(false), new FundoCombatePobreza(), new CreditoIcms(0), new Pis(), new PisSt(), new Cofins(), new CofinsSt(), new Iss() };
            foreach (var imposto in impostos)
                imposto.calcular(movimento, classe);

            Console.WriteLine("CFOP {0}, ICMS CST {1}", movimento.CFOP, movimento.ICMS_CST);
            Console.WriteLine("IPI     base {0,9}  {1,6} %  value {2,8}", movimento.Base_IPI, movimento.Perc_IPI, movimento.Valor_IPI);
            Console.WriteLine("ICMS    base {0,9}  {1,6} %  value {2,8}  (operation {3}, deferred {4} at {5} %)",
                movimento.Base_ICMS, movimento.ICMS_Perc, movimento.Valor_ICMS, movimento.vICMSOp, movimento.vICMSDif, movimento.pDif);
            Console.WriteLine("FCP     base {0,9}  {1,6} %  value {2,8}  (deferred {3}, effective {4})",
                movimento.vBCFCP, movimento.pFCP, movimento.vFCP, movimento.ValorFcpDif, movimento.ValorFcpEfet);
            Console.WriteLine("PIS     base {0,9}  {1,6} %  value {2,8}", movimento.Base_PIS, movimento.PIS_Perc, movimento.Valor_PIS);
            Console.WriteLine("COFINS  base {0,9}  {1,6} %  value {2,8}", movimento.Base_COFINS, movimento.COFINS_Perc, movimento.Valor_COFINS);
            Console.WriteLine("Final value {0}", movimento.Valor_Final);
        }
    }
}
