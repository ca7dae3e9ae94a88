/*
 * Stand-in for the Galvinex expression editor component, another product's native library that
 * JalvaVik's Module1 loads as GalvinexExpressionEditor.dll (libGalvinexExpressionEditor.so here).
 * It holds only the entry points that JalvaVik calls: the editor's allocation, construction and
 * destruction, its version, and the syntax test of an expression.
 *
 * The syntax it tests: operands are numbers, "strings", {tag names} and parenthesized
 * expressions, each after any of the unary operators - + !; binary operators are
 * + - * / % < > <= >= == != & | && ||. The results are the ExpressionParseResultCodes.
 */
#include <stdint.h>
#include <stdlib.h>

#define EDITOR_VERSION 0x00010000u

enum
{
    Success = 0,
    ErrorEndOfExpression = -1,
    ErrorBadNumberFormat = -2,
    ErrorNoEndToken = -3,
    ErrorUnknownOperator = -6,
    ErrorNoTagName = -7,
    ErrorMissingLeftParenthesis = -9,
    ErrorMissingRightParenthesis = -10,
    ErrorUnexpectedToken = -12,
    ErrorNoEndStringToken = -14,
    ErrorShiftOperatorNotSupported = -16
};

/* The editor object; JalvaVik embeds it (8 bytes) in its own native editor. */
typedef struct
{
    int32_t lcid;
    int32_t flags;
} CGalvinexExpressionEditor;

void *AllocateExpressionEditor(uint32_t size)
{
    return malloc(size);
}

void FreeExpressionEditor(void *p)
{
    free(p);
}

CGalvinexExpressionEditor *ConstructExpressionEditor(CGalvinexExpressionEditor *editor)
{
    editor->lcid = 1033;
    editor->flags = 0;
    return editor;
}

void DestructExpressionEditor(CGalvinexExpressionEditor *editor)
{
    editor->lcid = 0;
    editor->flags = 0;
}

uint32_t GetExpressionEditorVersion(void)
{
    return EDITOR_VERSION;
}

static int is_digit(uint16_t c) { return c >= '0' && c <= '9'; }
static int is_letter(uint16_t c) { return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '_'; }

static void skip_spaces(const uint16_t **p)
{
    while (**p == ' ' || **p == '\t' || **p == '\r' || **p == '\n')
        (*p)++;
}

static int parse_expression(const uint16_t **p);

static int parse_operand(const uint16_t **p)
{
    skip_spaces(p);
    while (**p == '-' || **p == '+' || **p == '!')
    {
        (*p)++;
        skip_spaces(p);
    }
    const uint16_t *s = *p;
    if (*s == 0)
        return ErrorEndOfExpression;
    if (is_digit(*s) || *s == '.')
    {
        int digits = 0;
        while (is_digit(*s)) { s++; digits++; }
        if (*s == '.')
        {
            s++;
            while (is_digit(*s)) { s++; digits++; }
        }
        *p = s;
        return (digits == 0 || is_letter(*s) || *s == '.') ? ErrorBadNumberFormat : Success;
    }
    if (*s == '"' || *s == '{')
    {
        uint16_t end = (*s == '"') ? '"' : '}';
        const uint16_t *name = ++s;
        while (*s != 0 && *s != end)
            s++;
        if (*s == 0)
            return (end == '"') ? ErrorNoEndStringToken : ErrorNoEndToken;
        *p = s + 1;
        return (end == '}' && s == name) ? ErrorNoTagName : Success;
    }
    if (*s == '(')
    {
        *p = s + 1;
        int result = parse_expression(p);
        if (result != Success)
            return result;
        if (**p != ')')
            return ErrorMissingRightParenthesis;
        (*p)++;
        return Success;
    }
    return ErrorUnexpectedToken;
}

/* Parses operands joined by binary operators; stops at the end or at a closing parenthesis. */
static int parse_expression(const uint16_t **p)
{
    static const char *operators[] = { "&&", "||", "==", "!=", "<=", ">=", "<", ">", "+", "-", "*", "/", "%", "&", "|" };
    for (;;)
    {
        int result = parse_operand(p);
        if (result != Success)
            return result;
        skip_spaces(p);
        const uint16_t *s = *p;
        if (*s == 0 || *s == ')')
            return Success;
        if ((s[0] == '<' && s[1] == '<') || (s[0] == '>' && s[1] == '>'))
            return ErrorShiftOperatorNotSupported;
        size_t length = 0;
        for (size_t i = 0; i < sizeof(operators) / sizeof(operators[0]) && length == 0; i++)
        {
            const char *op = operators[i];
            if (s[0] == (uint16_t)op[0] && (op[1] == 0 || s[1] == (uint16_t)op[1]))
                length = (op[1] == 0) ? 1 : 2;
        }
        if (length == 0)
            return ErrorUnknownOperator;
        *p = s + length;
    }
}

/* Tests the syntax of a null-terminated UTF-16 expression. */
int32_t TestExpressionSyntax(const uint16_t *expression)
{
    const uint16_t *p = expression;
    int result = parse_expression(&p);
    if (result == Success && *p == ')')
        return ErrorMissingLeftParenthesis;
    return result;
}
