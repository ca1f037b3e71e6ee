/*
 * Extends the load configuration with helpers that each append one table, store or filter to a
 * selection list. The constructor gives each list an empty instance. Each Add method copies the
 * current list, appends the item and assigns the copy back, so a caller still holding the earlier
 * list object does not see the new item.
 */
using System;
using System.Linq;

namespace Beltaro.Etl.Integration
{
    #region usando Data
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Beltaro.Etl.Integration.Model;

    #endregion
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ConfigCargaEx : Model.ConfigCarga
    {
        public ConfigCargaEx()
        {
            this.TabelasCargaSel = new List<TabelasCarga>();
            this.TabelasFiliaisSel = new List<LojasVarejo>();
            this.TabelasFiltroSel = new List<FiltroTabela>();
        }

        /// <summary>
        /// Returns true on success. Any failure, such as the list having been set to null, is
        /// rethrown as a plain Exception with a fixed message, so it never returns false.
        /// </summary>
        public bool AddTabelasCarga(TabelasCarga tabelasCarga)
        {
            try
            {
                var tabelasList = this.TabelasCargaSel.ToList();
                tabelasList.Add(tabelasCarga);

                this.TabelasCargaSel = tabelasList;
                return true;
            }
            catch (Exception)
            {
                throw new System.Exception("Erro ao inserir a carga");
            }
        }

        public bool AddLojasVarejo(LojasVarejo lojasVarejo)
        {
            try
            {
                var tabelasList = this.TabelasFiliaisSel.ToList();
                tabelasList.Add(lojasVarejo);

                this.TabelasFiliaisSel = tabelasList;
                return true;
            }
            catch (Exception)
            {
                throw new System.Exception("Erro ao inserir a loja");
            }
        }

        public bool AddFiltroTabela(FiltroTabela filtroTabela)
        {
            try
            {
                var tabelasList = this.TabelasFiltroSel.ToList();
                tabelasList.Add(filtroTabela);

                this.TabelasFiltroSel = tabelasList;
                return true;
            }
            catch (Exception)
            {
                throw new System.Exception("Erro ao inserir os filtros");
            }
        }
    }
}
