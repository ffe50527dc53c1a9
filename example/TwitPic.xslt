<?xml version="1.0" encoding="utf-8"?>
<!-- The example's TwitPic template: the picked image through TwitPicXsltExtension. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:twitpic="urn:TwitPic" exclude-result-prefixes="twitpic">
  <xsl:output method="xml" indent="yes" omit-xml-declaration="yes" />
  <xsl:param name="dtdid" />
  <xsl:param name="id" />
  <xsl:template match="/">
    <xsl:variable name="user" select="twitpic:GetUser($dtdid)/user" />
    <div class="twitpic">
      <p>Picked by <xsl:value-of select="twitpic:GetUsername($dtdid)" /> (<xsl:value-of select="$user/name" />, <xsl:value-of select="$user/photo_count" /> images)</p>
      <p><xsl:value-of select="twitpic:GetHtml($dtdid, $id)" disable-output-escaping="yes" /></p>
      <p><xsl:value-of select="twitpic:GetHtml($id)" disable-output-escaping="yes" /></p>
    </div>
  </xsl:template>
</xsl:stylesheet>
