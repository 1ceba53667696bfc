/*
 * Stand-in for the QUADATO platform's native PXF codec (PXFExportImport.dll): not rebuilt here.
 * The platform's own encoding is not known, so node names, attribute names and values pass through
 * unchanged. Strings are UTF-16, as the library marshals them; a buffer that is too small for the
 * result and its terminator is answered with MaxSizeTooSmall / MaxSizeValueTooSmall so that the
 * caller retries with a larger one.
 */
#include <stdint.h>

enum PXFStatus
{
    MaxSizeValueTooSmall = -3,
    MaxSizeTooSmall = -2,
    Ok = 0
};

static uint32_t length16(const uint16_t *text)
{
    uint32_t length = 0;
    while (text && text[length])
        length++;
    return length;
}

static int copy16(const uint16_t *source, uint16_t *target, uint32_t maxSize)
{
    uint32_t length = length16(source);
    if (length + 1 > maxSize)
        return 0;
    for (uint32_t i = 0; i < length; i++)
        target[i] = source[i];
    target[length] = 0;
    return 1;
}

static int transformNode(const uint16_t *node, uint16_t *result, uint32_t maxSize)
{
    return copy16(node, result, maxSize) ? Ok : MaxSizeTooSmall;
}

static int transformAttribute(const uint16_t *attribute, uint16_t *resultAttribute, uint32_t maxSize,
                              const uint16_t *value, uint16_t *resultValue, uint32_t maxSizeValue)
{
    if (!copy16(attribute, resultAttribute, maxSize))
        return MaxSizeTooSmall;
    if (!copy16(value, resultValue, maxSizeValue))
        return MaxSizeValueTooSmall;
    return Ok;
}

int decodeNode(const uint16_t *node, uint16_t *decoded, uint32_t maxSize)
{
    return transformNode(node, decoded, maxSize);
}

int encodeNode(const uint16_t *node, uint16_t *encoded, uint32_t maxSize)
{
    return transformNode(node, encoded, maxSize);
}

int decodeAttribute(const uint16_t *node, const uint16_t *attribute, uint16_t *decodedAttribute, uint32_t maxSize,
                    const uint16_t *value, uint16_t *decodedValue, uint32_t maxSizeValue)
{
    (void)node;
    return transformAttribute(attribute, decodedAttribute, maxSize, value, decodedValue, maxSizeValue);
}

int encodeAttribute(const uint16_t *node, const uint16_t *attribute, uint16_t *encodedAttribute, uint32_t maxSize,
                    const uint16_t *value, uint16_t *encodedValue, uint32_t maxSizeValue)
{
    (void)node;
    return transformAttribute(attribute, encodedAttribute, maxSize, value, encodedValue, maxSizeValue);
}
