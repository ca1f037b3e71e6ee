/* Plain stand-in for the TEF driver DPOSDRV.DLL and its pin pad, which cDtef loads through
   LoadLibrary and calls through GetProcAddress. It exports the RegPDV* registrations and the
   transaction entry points cDtef resolves by name. Each transaction drives the registered
   callbacks as a TEF session would and stops with an error code when a callback returns -1 or
   OperacaoCancelada reports 1. Text typed into the screens does not come back from managed code
   under Mono, so the session acts on return codes and on the option numbers chosen in menus;
   what the customer keys or swipes on the pin pad is the pin pad's own fixed card and digits.
   The last transaction, the control number sequence and the sales totals are kept in
   DPOSDRV.dat beside the driver, since cDtef unloads the driver after each call.
   Built by stubs/Dposdrv/Dposdrv.targets as DPOSDRV.DLL beside the assemblies. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { OK = 0, E_CANCELADA = 2, E_NAO_ENCONTRADA = 3, E_VALOR_INVALIDO = 4, E_PENDENTE = 5 };
enum { NENHUMA, PENDENTE, CONFIRMADA, DESFEITA, CANCELADA };
enum { CREDITO = 1, DEBITO, CANCELAMENTO, RESUMO, CONSULTA, RESGATE };
static const char *tipos[] = { "", "CREDITO", "DEBITO", "CANCELAMENTO", "RESUMO DE VENDAS", "CONSULTA DE PARCELAS", "RESGATE DE PREMIO" };
static const char *situacoes[] = { "", "PENDENTE", "CONFIRMADA", "DESFEITA", "CANCELADA" };
static const char *pendentes = "Transações pendentes no sistema:";

typedef struct {
    int controle, tipo, situacao, parcelas, referencia;
    long long valor, total[3];
    int quantidade[3];
    char cupom[8], data[20], automacao[48];
} Estado;
static Estado st;

/* callbacks registered by the point-of-sale program */
#define REG(nome, ret, ...) static ret (*nome)(__VA_ARGS__); void RegPDV##nome(ret (*f)(__VA_ARGS__)) { nome = f; }
REG(ProcessaMensagens, void, void)
REG(SetaOperacaoCancelada, int, int)
REG(OperacaoCancelada, int, void)
REG(PreviewComprovante, void, char *)
REG(SolicitaConfirmacao, int, char *)
REG(Mensagem, void, char *)
REG(DisplayErro, void, char *)
REG(DisplayTerminal, void, char *)
REG(EntraCartao, int, char *, char *)
REG(EntraDataValidade, int, char *, char *)
REG(EntraCodigoSeguranca, int, char *, char *, int)
REG(EntraValor, int, char *, char *, char *, char *)
REG(SelecionaOpcao, int, char *, char *, int *)
REG(EntraNumero, int, char *, char *, char *, char *, int, int, int)
REG(EntraString, int, char *, char *, char *)
REG(EntraData, int, char *, char *)
REG(MensagemAdicional, int, char *)
REG(MensagemAlerta, void, char *)

static void arquivo(char *nome)
{
    Dl_info info;
    dladdr((void *)arquivo, &info);
    strcpy(nome, info.dli_fname);
    strcpy(strrchr(nome, '/') ? strrchr(nome, '/') + 1 : nome, "DPOSDRV.dat");
}

static void carrega(void)
{
    char nome[4096];
    FILE *f;
    arquivo(nome);
    memset(&st, 0, sizeof st);
    if ((f = fopen(nome, "rb"))) { fread(&st, sizeof st, 1, f); fclose(f); }
}

static void grava(void)
{
    char nome[4096];
    FILE *f;
    arquivo(nome);
    if ((f = fopen(nome, "wb"))) { fwrite(&st, sizeof st, 1, f); fclose(f); }
}

static char *reais(long long centavos)
{
    static char s[4][24];
    static int i;
    i = (i + 1) % 4;
    sprintf(s[i], "%lld,%02lld", centavos / 100, centavos % 100);
    return s[i];
}

/* a new transaction of this kind: the next control number, written where the caller asked */
static void nova(int tipo, int situacao, long long valor, const char *cupom, char *controle)
{
    time_t t = time(0);
    int c = st.controle + 1;
    st.controle = c, st.tipo = tipo, st.situacao = situacao, st.valor = valor;
    st.parcelas = 1, st.referencia = 0;
    snprintf(st.cupom, sizeof st.cupom, "%.6s", cupom ? cupom : "");
    strftime(st.data, sizeof st.data, "%d/%m/%y %H:%M", localtime(&t));
    if (controle)
        sprintf(controle, "%06d", c);
}

static int cancelou(void)
{
    ProcessaMensagens();
    return OperacaoCancelada() == 1;
}

static void mostra(const char *texto)
{
    char s[256];
    snprintf(s, sizeof s, "%s", texto);
    DisplayTerminal(s);
    ProcessaMensagens();
}

/* a message the pin pad shows while it waits for the customer */
static int aguarda(const char *texto)
{
    SetaOperacaoCancelada(0);
    mostra(texto);
    if (!cancelou())
        return OK;
    mostra("OPERACAO CANCELADA");
    return E_CANCELADA;
}

static int erro(const char *texto, int codigo)
{
    char s[256];
    snprintf(s, sizeof s, "%s", texto);
    DisplayErro(s);
    return codigo;
}

/* One step of a session: a kind (the letters in sessao), its label and, for menus, its options;
   so_opcao marks a step taken only when the option chosen in the menu before it is above 1. */
typedef struct { char tipo, so_opcao; const char *rotulo, *opcoes; } Passo;

/* Runs the steps; the label may name the amount with %1$s. Answers the chosen option in *opcao. */
static int sessao(const Passo *p, long long valor, int *opcao)
{
    char r[256], b[64], o[512], v[24];
    int n = 1, ret;
    sprintf(v, "%s", reais(valor));
    SetaOperacaoCancelada(0);
    for (; p->tipo; p++) {
        if (p->so_opcao && n <= 1)
            continue;
        snprintf(r, sizeof r, p->rotulo, v);
        memset(b, 0, sizeof b);
        ret = 0;
        switch (p->tipo) {
        case 'T': mostra(r); break;
        case 'M': Mensagem(r); break;
        case 'A': ret = MensagemAdicional(r); break;
        case 'C': ret = EntraCartao(r, b); break;
        case 'V': ret = EntraDataValidade(r, b); break;
        case 'S': ret = EntraCodigoSeguranca(r, b, 4); break;
        case 'D': ret = EntraData(r, b); break;
        case '$': ret = EntraValor(r, b, "000000000100", "999999999999"); break;
        case 'N': ret = EntraNumero(r, b, "2", "12", 1, 2, 0); break;
        case 'X': ret = EntraString(r, b, "20"); break;
        case 'O': n = 0;
            snprintf(o, sizeof o, "%s", p->opcoes);
            ret = SelecionaOpcao(r, o, &n);
            break;
        case 'P': /* instalments 2 to 6, each with its amount */
            o[0] = 0;
            for (int i = 2; i <= 6; i++)
                sprintf(o + strlen(o), "%s(%d,\"%d-%s\")", i > 2 ? "#" : "", i, i, reais((valor + i - 1) / i));
            n = 0;
            ret = SelecionaOpcao(r, o, &n);
            break;
        }
        if (ret == -1 || cancelou()) {
            mostra("OPERACAO CANCELADA");
            return E_CANCELADA;
        }
    }
    if (opcao)
        *opcao = n;
    return OK;
}

/* A pending transaction must be undone (chosen in the pending-transactions menu) before a new one. */
static int pendente(void)
{
    char o[256], r[64];
    int n = 0;
    if (st.situacao != PENDENTE)
        return OK;
    snprintf(o, sizeof o, "(1,\"PDV:001 Controle(%06d) Cartão(%s) Valor(%s)\")", st.controle, tipos[st.tipo], reais(st.valor));
    strcpy(r, pendentes);
    if (SelecionaOpcao(r, o, &n) == -1 || n != 1)
        return E_PENDENTE;
    st.situacao = DESFEITA;
    grava();
    mostra("TRANSACAO PENDENTE DESFEITA");
    return OK;
}

static const Passo credito[] = {
    { 'T', 0, "CONECTANDO PINPAD. AGUARDE..." }, { 'M', 0, "VALOR: R$ %1$s" },
    { 'T', 0, "INSIRA OU PASSE O CARTAO" }, { 'C', 0, "DIGITE O NUMERO DO CARTAO" },
    { 'V', 0, "DATA DE VALIDADE (MM/AA)" }, { 'S', 0, "CODIGO DE SEGURANCA" },
    { 'O', 0, "FORMA DE PAGAMENTO", "(1,\"A VISTA\")#(2,\"PARCELADO LOJA\")#(3,\"PARCELADO ADM\")" },
    { 'P', 1, "NUMERO DE PARCELAS" }, { 'A', 0, "AUTORIZANDO. AGUARDE..." }, { 0 } };
static const Passo debito[] = {
    { 'T', 0, "CONECTANDO PINPAD. AGUARDE..." }, { 'T', 0, "INSIRA OU PASSE O CARTAO" },
    { 'O', 0, "TIPO DE DEBITO", "(1,\"A VISTA\")#(2,\"PRE-DATADO\")" },
    { 'D', 1, "DATA DO PRE-DATADO" }, { 'T', 0, "SENHA DIGITADA NO PINPAD" },
    { 'A', 0, "AUTORIZANDO. AGUARDE..." }, { 0 } };
static const Passo resumo[] = { { 'D', 0, "DATA DO MOVIMENTO" }, { 'T', 0, "CONSULTA REALIZADA" }, { 0 } };
static const Passo parcelas[] = { { '$', 0, "VALOR DA COMPRA" }, { 'N', 0, "NUMERO PARCELAS" }, { 'T', 0, "CONSULTA REALIZADA" }, { 0 } };
static const Passo resgate[] = { { 'X', 0, "CODIGO DO PREMIO" }, { 'T', 0, "PREMIO RESGATADO" }, { 0 } };
static const Passo alterar[] = { { '$', 0, "VALOR A CANCELAR" }, { 0 } };

static int venda(int tipo, const Passo *passos, char *valor, char *cupom, char *controle)
{
    long long v = atoll(valor);
    int r, n;
    carrega();
    if (v <= 0)
        return erro("VALOR INVALIDO", E_VALOR_INVALIDO);
    if ((r = pendente()) || (r = sessao(passos, v, &n)))
        return r;
    nova(tipo, PENDENTE, v, cupom, controle);
    st.parcelas = tipo == CREDITO ? n : 1;
    st.quantidade[tipo]++, st.total[tipo] += v;
    grava();
    mostra("TRANSACAO APROVADA");
    return OK;
}

int TransacaoCartaoCredito(char *valor, char *cupom, char *controle) { return venda(CREDITO, credito, valor, cupom, controle); }
int TransacaoCartaoDebito(char *valor, char *cupom, char *controle) { return venda(DEBITO, debito, valor, cupom, controle); }

static int confirma(int tipo, const char *controle)
{
    carrega();
    if ((tipo && st.tipo != tipo) || (controle && atoi(controle) != st.controle) || (st.situacao != PENDENTE && st.situacao != CONFIRMADA))
        return E_NAO_ENCONTRADA;
    st.situacao = CONFIRMADA;
    grava();
    return OK;
}

int ConfirmaCartaoCredito(char *controle) { return confirma(CREDITO, controle); }
int ConfirmaCartaoDebito(char *controle) { return confirma(DEBITO, controle); }

int FinalizaTransacao(void)
{
    carrega();
    return st.situacao == PENDENTE ? confirma(0, 0) : E_NAO_ENCONTRADA;
}

static int cancela(long long valor, const char *cupom, char *controle, int alterar_valor)
{
    char s[256];
    int r;
    carrega();
    if ((st.tipo != CREDITO && st.tipo != DEBITO) || atoi(controle) != st.controle || (st.situacao != PENDENTE && st.situacao != CONFIRMADA))
        return erro("TRANSACAO NAO ENCONTRADA", E_NAO_ENCONTRADA);
    if (valor <= 0)
        valor = st.valor;
    if (valor > st.valor)
        return erro("VALOR INVALIDO", E_VALOR_INVALIDO);
    if (alterar_valor && (r = sessao(alterar, valor, 0)))
        return r;
    snprintf(s, sizeof s, "VALOR VENDA %s VALOR A CANC. %s DOC %06d", reais(st.valor), reais(valor), st.controle);
    mostra(s);
    s[0] = 0;
    if (SolicitaConfirmacao(s) != 0 || cancelou()) {
        mostra("OPERACAO CANCELADA");
        return E_CANCELADA;
    }
    st.quantidade[st.tipo]--, st.total[st.tipo] -= st.valor;
    r = st.controle;
    nova(CANCELAMENTO, CONFIRMADA, valor, cupom, controle);
    st.referencia = r;
    grava();
    mostra("CANCELAMENTO APROVADO");
    return OK;
}

int TransacaoCancelamentoPagamento(char *controle) { return cancela(0, 0, controle, 0); }

int TransacaoCancelamentoPagamentoCompleta(char *valor, char *cupom, char *controle, char *permite, char *reservado)
{
    return cancela(atoll(valor), cupom, controle, permite[0] == 'S');
}

/* runs the screens of a query, then keeps it as the last transaction */
static int consulta(int tipo, const Passo *passos, const char *cupom, char *controle, int situacao)
{
    int r;
    carrega();
    if ((r = sessao(passos, 0, 0)))
        return r;
    nova(tipo, situacao, 0, cupom, controle);
    grava();
    return OK;
}

int TransacaoResumoVendas(char *controle) { return consulta(RESUMO, resumo, 0, controle, CONFIRMADA); }
int TransacaoConsultaParcelas(char *controle) { return consulta(CONSULTA, parcelas, 0, controle, CONFIRMADA); }
int TransacaoResgatePremio(char *cupom, char *controle) { return consulta(RESGATE, resgate, cupom, controle, PENDENTE); }

int TransacaoReimpressaoCupom(void)
{
    char s[64];
    carrega();
    if (!st.tipo)
        return erro("NAO HA TRANSACAO PARA REIMPRIMIR", E_NAO_ENCONTRADA);
    sprintf(s, "REIMPRESSAO DO COMPROVANTE %06d", st.controle);
    MensagemAlerta(s);
    return OK;
}

static void comprovante(char *c, int tamanho)
{
    int n = snprintf(c, tamanho, "%s\n%s\n%s\nCUPOM %s CONTROLE %06d\n", tipos[st.tipo], st.automacao, st.data, st.cupom, st.controle);
    if (st.tipo == RESUMO)
        for (int i = CREDITO; i <= DEBITO; i++)
            n += snprintf(c + n, tamanho - n, "%s: %d  R$ %s\n", tipos[i], st.quantidade[i], reais(st.total[i]));
    else if (st.tipo != CONSULTA)
        n += snprintf(c + n, tamanho - n, "VALOR R$ %s\nPARCELAS %d\n", reais(st.valor), st.parcelas);
    if (st.referencia)
        n += snprintf(c + n, tamanho - n, "DOC CANCELADO %06d\n", st.referencia);
    snprintf(c + n, tamanho - n, "SITUACAO %s\n", situacoes[st.situacao]);
}

int ObtemComprovanteTransacao(char *controle, char *c, char *reduzido)
{
    carrega();
    if (!st.tipo || atoi(controle) != st.controle)
        return E_NAO_ENCONTRADA;
    comprovante(c, 2048);
    snprintf(reduzido, 320, "%s R$ %s CONTROLE %06d %s", tipos[st.tipo], reais(st.valor), st.controle, situacoes[st.situacao]);
    return OK;
}

int ObtemLogUltimaTransacao(char *log)
{
    carrega();
    if (!st.tipo)
        return E_NAO_ENCONTRADA;
    snprintf(log, 257, "%06d %s %s R$ %s CUPOM %s %s %s", st.controle, st.data, tipos[st.tipo], reais(st.valor), st.cupom, situacoes[st.situacao], st.automacao);
    return OK;
}

/* the length of a fixed field without the spaces that pad it */
static int campo(const char *s, int n)
{
    while (n > 0 && s[n - 1] == ' ')
        n--;
    return n;
}

/* The name and version come in fixed fields of 20 characters and the reserved one in 256, padded
   with spaces; a shorter field or a blank name is refused. */
int IdentificacaoAutomacaoComercial(char *nome, char *versao, char *reservado)
{
    carrega();
    if (strlen(nome) < 20 || strlen(versao) < 20 || strlen(reservado) < 256 || !campo(nome, 20))
        return E_VALOR_INVALIDO;
    snprintf(st.automacao, sizeof st.automacao, "%.*s %.*s", campo(nome, 20), nome, campo(versao, 20), versao);
    grava();
    return OK;
}

/* tracks of the card passed on the pin pad: 1 credit, 2 debit, other kinds a voucher */
int TransacaoColetaCartao(int tipo, char *trilha1, char *trilha2, char *trilha3)
{
    const char *pan = tipo == 1 ? "4000123412341234" : tipo == 2 ? "5000123412341234" : "6000123412341234";
    int r;
    if ((r = aguarda("PASSE O CARTAO NO PINPAD")))
        return r;
    sprintf(trilha1, "%%B%s^CLIENTE/TESTE^3012201000000000000?", pan);
    sprintf(trilha2, ";%s=30122010000000000?", pan);
    trilha3[0] = 0;
    return OK;
}

/* Special transactions take a header of two-digit fields. 130 (satisfaction survey) shows its
   question, the 32 characters after a four-character header, while the customer keys the score
   on the pin pad, written as four characters after those 36. The others read on the pin pad as
   many digits as the header's first field, a CPF when eleven, and write them after the
   six-character header. */
int TransacaoEspecial(int codigo, char *dados)
{
    const char *teclado = "12345678909";
    char s[64];
    int n = (dados[0] - '0') * 10 + dados[1] - '0', r;
    if (codigo == 130)
        snprintf(s, sizeof s, "%.32s", dados + 4);
    else
        snprintf(s, sizeof s, "DIGITE %s NO PINPAD", n == 11 ? "O CPF" : "O CODIGO");
    if ((r = aguarda(s)))
        return r;
    if (codigo == 130)
        sprintf(dados + 36, "%.4s", teclado);
    else if (n == 11)
        sprintf(dados + 6, "%.3s.%.3s.%.3s-%.2s", teclado, teclado + 3, teclado + 6, teclado + 9);
    else if (n > 0 && n < 12)
        memcpy(dados + 6, teclado, n);
    else
        return E_VALOR_INVALIDO;
    return OK;
}
